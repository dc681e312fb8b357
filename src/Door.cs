/*
 * Toggles a door or drawer between open and closed when this object's TapGesture fires, tweening
 * DoorTransform's local rotation with DOTween and, for drawers, its local position too. Each
 * change first sets isDoorOpen to the new state. It then plays a sound, switches the shelf
 * detectors, reshapes this object's own transform and tells an IDoorEvents component on the same
 * object. ForceCloseDoor runs the same steps toward closed without a tap. ReceiverCluster reads
 * the state through GetIfDoorOpen.
 */
using UnityEngine;
using System;
using DG.Tweening;
using CalviLioKit;

public class Door : MonoBehaviour
{
    [Header("Door Root Transform")]
    public Transform DoorTransform;

    [Header("Angle When Open and Closed")]
    public Vector3 DoorOpenedAngle = new Vector3(0f, 90f, 0f);
    public Vector3 DoorClosedAngle = new Vector3(0f, 0f, 0f);
    public Vector3 DrawerPositionOpened = new Vector3(0f, 0f, 0f);
    public Vector3 DrawerPositionClosed = new Vector3(0f, 0f, 0f);  
    public bool OutBack = true;

    [Header("Shelves Detectors")]
    [Tooltip("To be activated/deactivated when door is open or closed")]
    public GameObject[] DetectorsActivatedWhenOpened;

    [Header("Collider Positions")]
    public Vector3 ColliderScaleOpen;
    public Vector3 ColliderScaleClosed;
    public Vector3 ColliderPositionOpen;
    public Vector3 ColliderPositionClosed;

    public bool IsDrawer = false;

    [Header("Door Sounds")]
    public AudioClip OnDoorOpenClip;
    public AudioClip OnDoorClosedClip; 

    /// <summary>
    /// Starts false, so Start applies the closed setup to the detectors and the touch transform;
    /// only OnTap and ForceCloseDoor change it afterwards.
    /// </summary>
    public bool isDoorOpen    
    {
        get;
        private set;
    }

    private BoxCollider2D openCloseDoorCollider;

    private Tweener doorTweener;
    private Tweener drawerTweener;
    private IDoorEvents doorEvents;
    private TouchScript.Gestures.TapGesture tapGesture;

    // BUTTON PRESSED
    public void OnTap(object ob, EventArgs ev)
    {
        // Running tweens are killed first, so a tap during an animation reverses from the current
        // pose instead of two tweens fighting over DoorTransform.
        if (doorTweener != null)
            doorTweener.Kill();

        if (drawerTweener != null)
            drawerTweener.Kill();

        Vector3 EndAngle = DoorTransform.localRotation.eulerAngles;
        Vector3 EndPos = DoorTransform.localPosition;

        //Open or Close Door
        if (isDoorOpen)
        {
            isDoorOpen = false;
            EndAngle = DoorClosedAngle;
            EndPos = DrawerPositionClosed;

            // A clip set on this door wins; otherwise the scene's shared close sound plays.
            if(OnDoorClosedClip != null)
				GameManager.instance.soundKit.PlayClip(OnDoorClosedClip, SoundKitChannel.SFX_CHANNEL);
			else
		    	GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseDoor, SoundKitChannel.SFX_CHANNEL);
        }
        else
        {
            isDoorOpen = true;
            EndAngle = DoorOpenedAngle;
            EndPos = DrawerPositionOpened;

            if(OnDoorOpenClip != null)
				GameManager.instance.soundKit.PlayClip(OnDoorOpenClip, SoundKitChannel.SFX_CHANNEL);
			else
		    	GameManager.instance.soundKit.PlayClip(SceneSound.instance.OpenDoor, SoundKitChannel.SFX_CHANNEL);
        }      

        //Activate or desactivate Shelves Detectors
        SetCollidersActivatedWhenOpened();
        // This moves and scales this component's own transform, not DoorTransform, using the
        // Collider Open or Closed values for the new state.
        SetTouchColliderTransform();
        
        if (doorEvents != null)
        {
            doorEvents.OnDoorChanged(isDoorOpen);
        }

        // Opening takes 0.5 s with an overshoot when OutBack is set, or 0.4 s otherwise; closing
        // always takes 0.3 s.
        if (isDoorOpen)
        {
            if (OutBack)
            {
                doorTweener = DoorTransform.DOLocalRotate(EndAngle, 0.5f, RotateMode.Fast).SetEase(Ease.OutBack);
            }
            else
            {
                doorTweener = DoorTransform.DOLocalRotate(EndAngle, 0.4f, RotateMode.Fast).SetEase(Ease.OutQuint);
            }                     
        }
        else
        {
            doorTweener = DoorTransform.DOLocalRotate(EndAngle, 0.3f, RotateMode.Fast).SetEase(Ease.InOutQuad);
        }
             
        if (IsDrawer)
        {
            // A drawer also slides DoorTransform to the drawer position over 0.3 s while it
            // rotates; with equal open and closed angles only the slide shows.
            drawerTweener = DoorTransform.DOLocalMove(EndPos, 0.3f, false).SetEase(Ease.OutQuint);

        }
    }

    /// <summary>
    /// This closes whatever the current state is, and plays the close sound even if the door is
    /// already shut. It slides a drawer back too, and does not call doorEvents.
    /// </summary>
    public void ForceCloseDoor()
    {
        if (doorTweener != null)
            doorTweener.Kill();

        if (drawerTweener != null)
            drawerTweener.Kill();

		if(OnDoorClosedClip != null)
			GameManager.instance.soundKit.PlayClip(OnDoorClosedClip, SoundKitChannel.SFX_CHANNEL);
		else
		    GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseDoor, SoundKitChannel.SFX_CHANNEL);

        // Activate or desactivate Shelves Detectors       
        isDoorOpen = false;
        SetCollidersActivatedWhenOpened();
        SetTouchColliderTransform();      
        doorTweener = DoorTransform.DOLocalRotate(DoorClosedAngle, 0.3f, RotateMode.Fast).SetEase(Ease.InOutQuad);

        if (IsDrawer)
            drawerTweener = DoorTransform.DOLocalMove(DrawerPositionClosed, 0.3f, false).SetEase(Ease.OutQuint);
    }

    /// <summary>
    /// Virtual, so subclasses can report the state another way; ReceiverCluster needs this to be
    /// true on every owner door before it accepts a drop.
    /// </summary>
    public virtual bool GetIfDoorOpen()
    {
        return isDoorOpen;
    }

    private void SetTouchColliderTransform()
    {
        if (isDoorOpen)
        {
            transform.localPosition = ColliderPositionOpen;
            transform.localScale = ColliderScaleOpen;
        }
        else
        {
            transform.localPosition = ColliderPositionClosed;
            transform.localScale = ColliderScaleClosed;
        }
    }

    private void SetCollidersActivatedWhenOpened()
    {
        // Every entry must be assigned; each detector is active exactly while the door is open.
        for (int i = 0; i < DetectorsActivatedWhenOpened.Length; i++)
        {
            DetectorsActivatedWhenOpened[i].SetActive(isDoorOpen);
        }
    }

    private void OnEnable()
    {
        // The gesture is looked up once and kept, so enabling the object again reuses it.
        if (tapGesture == null) tapGesture = GetComponent<TouchScript.Gestures.TapGesture>();

        tapGesture.Tapped += OnTap;
    }

    private void OnDisable()
    {
        // Both OnDisable and OnDestroy detach OnTap; removing a delegate that is no longer
        // attached does nothing.
        tapGesture.Tapped -= OnTap;
    }

    private void OnDestroy()
    {
        tapGesture.Tapped -= OnTap;
    }

    void Start()
    {
        // Applies the closed-state setup before any tap; the door's authored rotation is left as
        // it is.
        SetCollidersActivatedWhenOpened();
        SetTouchColliderTransform();

        doorEvents = GetComponent<IDoorEvents>();
    }
}

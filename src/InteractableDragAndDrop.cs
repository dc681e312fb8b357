/*
 * Turns touch gestures into physics-driven dragging of an Interactable and reports the drop
 * receivers it passes over. OnEnable binds either a MetaGesture, if present, or a TransformGesture
 * to OnTouchStarted, OnTouching and OnTouchEnded. Touch start flags IsDragging, swaps the collider
 * material and turns off gravity and character receivers. Touch move raycasts from the camera
 * through the object to track IDragAndDropEvents receivers. Touch end restores that state, lets
 * the receivers accept the drop and may jump the object back to its start. While dragging, Update
 * steers the rigidbody toward the clamped touch point and replays the last touch event, so
 * tracking continues without new input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;
using CalviLioKit;

public class InteractableDragAndDrop : MonoBehaviour
{
	#region Private attributes

    /// <summary>
    /// Drag bounds used by AdaptTouchDestination. The X and Z limits are recomputed from the camera
    /// position at each touch start; the Y limits stay fixed.
    /// </summary>
    private float minPositionXOnDrag = -4.5f;
    private float maxPositionXOnDrag = 4.5f;

    private float minPositionYOnDrag = 0.7f;
    private float maxPositionYOnDrag = 3.5f;

    private float minPositionZOnDrag = -4.0f;
	private float maxPositionZOnDrag = 1.5f;

	private Rigidbody interactableRigidbody;
    private Transform interactableTransform;
    private TransformGesture transformGesture;
    private MetaGesture metaGesture; 

    private float distanceToCamera = 0.0f;
    /// <summary>
    /// Bitmask selecting only layer 13 for the receiver raycast.
    /// </summary>
    private const int layerMaskForReceiversRaycast = 1 << 13;
    /// <summary>
    /// Gain from position error to velocity: an offset of 0.1 units gives a speed of 2 units per
    /// second.
    /// </summary>
    private float velocityStrength = 20.0f;
    /// <summary>
    /// frameCount counts OnTouching passes since the drag began. Update only steers once it exceeds
    /// 1, and OnTouchEnded uses it to tell a short drag from a longer one.
    /// </summary>
    private int frameCount = 0;
    /// <summary>
    /// Counts frames since the last drop, so Update can wake the body every 30 idle frames.
    /// </summary>
    private int rigidbodyFrameCount = 0;
    private Ray rayForReceivers;
    /// <summary>
    /// The empty array is copied over newRaycastHits before each raycast. Slots that
    /// RaycastNonAlloc leaves unfilled then hold null colliders instead of the previous frame's
    /// hits.
    /// </summary>
    private RaycastHit[] emptyRaycastHits = new RaycastHit[5];
    private RaycastHit[] newRaycastHits = new RaycastHit[5];
    /// <summary>
    /// Receivers hit in the latest OnTouching pass; the next pass compares against this list to
    /// send OnDragExit.
    /// </summary>
    private List<IDragAndDropEvents> dragAndDropReceivers = new List<IDragAndDropEvents>();
    /// <summary>
    /// Surface material captured in Awake and put back on drop.
    /// </summary>
    private PhysicMaterial oldDraggingMaterial;
    private IDragAndDropEvents dragReceiver;
    private IDragAndDropEvents newDragReceiver;
    private IWhileDragAndDropEvents[] whileDragAndDrop;
    /// <summary>
    /// Original touch detector transform from Awake, restored after a forced touch.
    /// </summary>
    private Vector3 touchColliderScale = Vector3.one;
    private Vector3 touchColliderPosition = Vector3.zero;

    #endregion

    #region Public attributes

    public PhysicMaterial DraggingMaterial;
    public bool BackToStartingPositionWhenReleased = false;
    public bool OverwriteInitialRotation = false;
    public GameObject ReceiverToDeactivateOnDrag;
    public bool IsDragging = false;
    public AudioClip OnDragClip;
    public AudioClip OnDropClip;

    public Interactable interactable { private set; get; }

    #endregion

    #region private methods

    /// <summary>
    /// Moves the object under another gesture's screen point at the object's current depth and
    /// clamps local X to plus or minus 4.7. It then cancels all of that gesture's active touches.
    /// The body is kinematic only while it is teleported.
    /// </summary>
    public void ForceTouchFocusOnPosition(Gesture otherGesture)
    {
        ResizeTouchDetector();

        interactable.rigidbody.isKinematic = true;

        // The depth is the world Z gap, which matches the camera distance when the camera faces
        // along world Z.
        float distanceToCameraZ = interactableTransform.position.z - Camera.main.transform.position.z;
        Vector3 otherGesturePosition = Camera.main.ScreenToWorldPoint(new Vector3(otherGesture.ScreenPosition.x, otherGesture.ScreenPosition.y, distanceToCameraZ));
        interactableTransform.position = otherGesturePosition;

        Vector3 interactablePositionToFix = interactableTransform.localPosition;
        if (interactablePositionToFix.x < -4.7f)
        {
            interactablePositionToFix.x = -4.7f;
        }
        else if (interactablePositionToFix.x > 4.7f)
        {
            interactablePositionToFix.x = 4.7f;
        }
        interactableTransform.localPosition = interactablePositionToFix;

        interactable.rigidbody.isKinematic = false;

        for (int i = 0; i < otherGesture.ActiveTouches.Count; i++)
        {
            otherGesture.ActiveTouches[i].InputSource.CancelTouch(otherGesture.ActiveTouches[i], true);
        }
    }

    private Vector3 gestureScreenPosition = Vector3.zero;

    /// <summary>
    /// Returns early when busy or when the storable refuses dragging, without setting IsDragging,
    /// so OnTouching and OnTouchEnded ignore that touch too.
    /// </summary>
    public void OnTouchStarted(System.Object obj, EventArgs ev)
    {
        if (interactable.GetBusy())
        {
            return;
        }

        if (interactable.storable != null && !interactable.storable.CanBeDragged())
        {
            return;
        }

        // Kept so Update can replay OnTouching every frame with the latest gesture.
        lastTouchObject = obj;
        lastTouchEventArgs = ev;

        IsDragging = true;
        draggingVelocity = Vector3.zero;
        gestureScreenPosition = Vector3.zero;
        // Allows the first OnTouching of this frame to run.
        hasProcessedTouchThisFrame = false;

        interactable.SetViewLayerOnTop(interactable.view);

        interactable.surfaceCollider.material = DraggingMaterial;
        interactable.betweenInteractablesCollider.enabled = false; //Avoid interaction between interactable
        interactable.rigidbody.useGravity = false;

        if (ReceiverToDeactivateOnDrag != null)
        {
            ReceiverToDeactivateOnDrag.SetActive(false);
        }

        //Character Interaction
        if (interactable.character != null)
        {
            interactable.character.DisableInteractablesTouchDetectors();
            interactable.character.LeftArmReceiver.gameObject.SetActive(false);
            interactable.character.RightArmReceiver.gameObject.SetActive(false);
            interactable.character.HeadReceiver.gameObject.SetActive(false);
            interactable.character.BodyReceiver.gameObject.SetActive(false);

            //Play sound
            interactable.character.PlayNormalSound();
        }

        //Storable interaction
        if (interactable.storable != null && interactable.storable.IsStored)
        {
            interactable.storable.ReleaseFromStoring();
        }
        //Wearable interaction
        else if (interactable.wearable != null && interactable.wearable.IsWeared)
        {
            interactable.wearable.ReleaseFromWearing(wasDropped: false);
        }

        // With the camera at x 0 and z -10, X is held to -4.5..4.5 and Z to -4.3..1.2.
        float x = Camera.main.transform.position.x;
        minPositionXOnDrag = x - 4.5f;
        maxPositionXOnDrag = x + 4.5f;

        float z = Camera.main.transform.position.z;
        minPositionZOnDrag = z + 9.7f - 4.0f;
        maxPositionZOnDrag = z + 9.7f + 1.5f;

        //Interaction event
        for (int i = 0; i < whileDragAndDrop.Length; i++)
        {
            whileDragAndDrop[i].OnDrag();
        }

        // A drag started through ForceTouchFocusOnPosition, which sets forcedTouch, starts without
        // the drag sound.
        if (!forcedTouch)
        {
            //Play sound
            if (OnDragClip != null)
            {
                GameManager.instance.soundKit.PlayClip(OnDragClip, SoundKitChannel.SFX_CHANNEL);
            }
            else
            {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
            }
        }

        // Receiver tracking and the pass counter start fresh for each drag.
        dragAndDropReceivers.Clear();
        this.frameCount = 0;
    }

    /// <summary>
    /// Pulls the detector's local Z back by the camera distance minus 4 and scales it 20 times; at
    /// a distance of 10, local Z drops by 6. It sets forcedTouch, so OnTouchEnded restores the
    /// scale and position saved in Awake.
    /// </summary>
    public void ResizeTouchDetector()
    {
        //Resize touch detector
        forcedTouch = true;
        Vector3 touchDetectorPositionToFix = interactable.touchDetector.transform.localPosition;
        touchDetectorPositionToFix.z = touchDetectorPositionToFix.z - Vector3.Distance(Camera.main.transform.position, interactable.transform.position) + 4f;
        interactable.touchDetector.transform.localPosition = touchDetectorPositionToFix;
        interactable.touchDetector.transform.localScale = touchColliderScale * 20f;
    }

    private bool forcedTouch = false;
    private object lastTouchObject = null;
    private EventArgs lastTouchEventArgs = null;
    private bool hasProcessedTouchThisFrame;
    /// <summary>
    /// Runs from the gesture's move event and from Update's replay. hasProcessedTouchThisFrame lets
    /// only the first call in a frame do the raycast work.
    /// </summary>
    public void OnTouching(System.Object obj, EventArgs ev)
    {
        if (interactable.GetBusy() || !IsDragging)
        {
            return;
        }

        if (interactable.storable != null && !interactable.storable.CanBeDragged())
        {
            return;
        }

        if (hasProcessedTouchThisFrame)
        {
            return;
        }

        hasProcessedTouchThisFrame = true;

        lastTouchObject = obj;
        lastTouchEventArgs = ev;

        TransformGesture transformGesture = obj as TransformGesture;
        MetaGesture metaGesture = obj as MetaGesture;

        if (this.metaGesture != null)
        {
            gestureScreenPosition = metaGesture.ScreenPosition;
        }
        else
        {
            gestureScreenPosition = transformGesture.ScreenPosition;
        }
        // The target is raised by 6 percent of screen height above the touch, e.g. 64.8 pixels on
        // a 1080 pixel screen.
        gestureScreenPosition.y += Screen.height * 0.06f;

        for (int i = 0; i < newRaycastHits.Length; i++)
        {
            newRaycastHits[i] = emptyRaycastHits[i];
        }

        // The ray goes from the camera through the object's centre, reaches up to 20 units and
        // returns at most five hits.
        rayForReceivers.origin = Camera.main.transform.position;
        rayForReceivers.direction = (interactable.gameObject.transform.position - Camera.main.transform.position).normalized;

        Physics.RaycastNonAlloc(rayForReceivers, newRaycastHits, 20.0f, layerMaskForReceiversRaycast);
        // Hits are sorted by the Z of their hit point. Unfilled slots are default hits, and the
        // loops below skip them by their null collider.
        Array.Sort(newRaycastHits, delegate (RaycastHit hit1, RaycastHit hit2)
        {
            return hit1.point.z.CompareTo(hit2.point.z);
        });

        // Receivers from the previous pass that are no longer hit get OnDragExit; those still hit
        // get no exit.
        foreach (IDragAndDropEvents dragAndDropReceiver in dragAndDropReceivers)
        {
            bool isStillOverReceiver = false;
            for (int j = 0; j < newRaycastHits.Length; j++)
            {
                if (newRaycastHits[j].collider != null && dragAndDropReceiver == newRaycastHits[j].collider.GetComponent<IDragAndDropEvents>())
                {
                    isStillOverReceiver = true;
                }
            }
            if (!isStillOverReceiver)
            {
                dragAndDropReceiver.OnDragExit(interactable);
            }
        }
        dragAndDropReceivers.Clear();

        // Hits whose collider's parent is the dragged object itself are skipped. Every remaining
        // receiver gets OnDraggingOver on each pass, not only on entry.
        for (int i = 0; i < newRaycastHits.Length; i++)
        {
            if (newRaycastHits[i].collider != null && newRaycastHits[i].collider.transform.parent.gameObject != interactable.gameObject)
            {
                IDragAndDropEvents dragAndDropReceiver = newRaycastHits[i].collider.GetComponent<IDragAndDropEvents>();

                dragAndDropReceivers.Add(dragAndDropReceiver);
                dragAndDropReceiver.OnDraggingOver(interactable);
            }
        }
        this.frameCount++;
    }

    /// <summary>
    /// Also bound to the gesture's Cancelled event, so a cancelled drag ends the same way as a
    /// release. The steps run in order: restore state, settle velocity, offer the drop to
    /// receivers, optionally return home, then notify listeners.
    /// </summary>
    public void OnTouchEnded(System.Object obj, EventArgs ev)
    {
        if (interactable.GetBusy())
        {
            return;
        }

        if (!IsDragging)
        {
            return;
        }

        if (interactable.storable != null && !interactable.storable.CanBeDragged())
        {
            return;
        }

        lastTouchObject = null;
        lastTouchEventArgs = null;

        interactable.SetViewLayerOriginal(interactable.view);

        interactable.surfaceCollider.material = oldDraggingMaterial;
        AvoidOverlappingWithOtherInteractables();

        //Character Interaction
        if (interactable.character != null)
        {
            interactable.character.EnableInteractablesTouchDetectors();
            interactable.character.LeftArmReceiver.gameObject.SetActive(true);
            interactable.character.RightArmReceiver.gameObject.SetActive(true);
            interactable.character.HeadReceiver.gameObject.SetActive(true);
            interactable.character.BodyReceiver.gameObject.SetActive(true);
        }

        interactable.betweenInteractablesCollider.enabled = true;

        // A drag of fewer than 5 OnTouching passes is stopped dead. Otherwise 5 percent of the
        // speed is kept, so 10 units per second becomes 0.5.
        if (this.frameCount < 5)
        {
            interactable.rigidbody.velocity = Vector3.zero;
        }
        else
        {
            interactable.rigidbody.velocity *= 0.05f;
        }

        interactable.rigidbody.useGravity = true;

        if (ReceiverToDeactivateOnDrag != null)
        {
            ReceiverToDeactivateOnDrag.SetActive(true);
        }

        bool droppingOverReceiver = false;

        // Every tracked receiver gets OnDragExit. Once one returns true from OnDragEndedOverThis,
        // the short-circuit stops OnDragEndedOverThis being called on the rest.
        foreach (IDragAndDropEvents dragAndDropReceiver in dragAndDropReceivers)
        {
            dragAndDropReceiver.OnDragExit(interactable);

            if (!droppingOverReceiver && dragAndDropReceiver.OnDragEndedOverThis(interactable))
            {
                droppingOverReceiver = true;
            }
        }

        if (BackToStartingPositionWhenReleased && !droppingOverReceiver)
        {
            ReturnToStartingPosition();
        }

        //Interaction event
        for (int i = 0; i < whileDragAndDrop.Length; i++)
        {
            whileDragAndDrop[i].OnDrop(droppingOverReceiver);
        }

        // A push of 2 units per second along world +Z is added on every drop.
        interactable.rigidbody.velocity = interactable.rigidbody.velocity + Vector3.forward * 2.0f;

        if (forcedTouch)
        {
            interactable.touchDetector.transform.localScale = touchColliderScale;
            interactable.touchDetector.transform.localPosition = touchColliderPosition;

            forcedTouch = false;
        }

        if (OnDropClip != null)
        {
            GameManager.instance.soundKit.PlayClip(OnDropClip, SoundKitChannel.SFX_CHANNEL);
        }
        else
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);
        }

        this.draggingVelocity = Vector3.zero;
        this.gestureScreenPosition = Vector3.zero;
        this.IsDragging = false;

        rigidbodyFrameCount = 0;
    }

    public Vector3 GetInitialPosition()
    {
        return initialPosition;
    }

    public Vector3 GetViewInitialScale()
    {
        return initialScale;
    }

    /// <summary>
    /// With OverwriteInitialRotation set, a zero rotation is reported instead of the one captured
    /// in Awake.
    /// </summary>
    public Vector3 GetViewInitialRotation()
    {
        if (OverwriteInitialRotation)
        {
            return Vector3.zero;
        }

        return initialRotation;
    }

    private Vector3 initialPosition;
    private Vector3 initialScale;
    private Vector3 initialRotation;

    private Vector3 draggingVelocity;
    /// <summary>
    /// Sets the busy flag, so the touch handlers ignore input until the return finishes. Scale and
    /// rotation tween back to the Awake values over 0.28 seconds.
    /// </summary>
    public void ReturnToStartingPosition()
    {
        if (interactable.serving != null)
        {
            interactable.serving.CancelServingTransition();
        }

        interactable.SetBusy(true);

        interactable.rigidbody.useGravity = false;
        interactable.betweenInteractablesCollider.enabled = false;

        //back to original scale and rotation
        interactable.view.transform.DOScale(this.initialScale, 0.28f);
        interactable.view.transform.DOLocalRotate(this.initialRotation, 0.28f, RotateMode.Fast);

        //back to original position
        if (interactable.cluster != null)
        {
            // A hiding cluster jumps to its parent cluster's group position, then is collected.
            // Otherwise it is collected at once, while the scale and rotation tweens keep running.
            if (interactable.cluster.HideAfterCollected)
            {
                float jumpHeight = (this.initialPosition.z - interactable.transform.position.z) * 0.2f;
                interactable.transform.DOJump(interactable.cluster.ParentCluster.ClusterGroup.position, jumpHeight, 1, 0.4f)
                    .OnComplete(delegate ()
                    {
                        interactable.SetBusy(false);
                        interactable.rigidbody.velocity = Vector3.zero;
                        interactable.betweenInteractablesCollider.enabled = true;

                        //back to parent cluster
                        BackToParentCluster();
                    });
            }
            else
            {
                interactable.SetBusy(false);
                interactable.rigidbody.velocity = Vector3.zero;
                interactable.betweenInteractablesCollider.enabled = true;

                //back to parent cluster
                BackToParentCluster();
            }
        }
        else
        {
            // The jump height is 20 percent of the Z gap to the start: from z -2 back to 0 it is
            // 0.4. It turns negative when the object lies beyond its start.
            float jumpHeight = (this.initialPosition.z - interactable.transform.position.z) * 0.2f;
            interactable.transform.DOJump(this.initialPosition, jumpHeight, 1, 0.4f)
                .OnComplete(delegate ()
                {
                    interactable.SetBusy(false);
                    interactable.rigidbody.velocity = Vector3.zero;
                    interactable.betweenInteractablesCollider.enabled = true;
                });
        }
    }

    private void BackToParentCluster()
    {
        interactable.cluster.ParentCluster.CollectInteractableCluster(interactable.cluster, isStart: false);
    }

    /// <summary>
    /// When the trigger reports touching another interactable, a force of 1 pushes the body toward
    /// the camera.
    /// </summary>
    private void AvoidOverlappingWithOtherInteractables()
    {
        float avoidOverlappingForce = 1.0f;

        if (interactable.betweenInteractablesTrigger.IsTouchingOtherInteractableTrigger)
        {
            interactableRigidbody.AddForce(-Camera.main.transform.forward * avoidOverlappingForce);
        }
    }

    /// <summary>
    /// Casts a ray through the raised touch position and takes the point at the camera's distance
    /// from a spot 7 units above the object. That point is then clamped to the drag bounds.
    /// </summary>
    private Vector3 GetDragDestination()
    {
        distanceToCamera = Vector3.Distance(new Vector3(interactableTransform.position.x, interactableTransform.position.y + 7.0f, interactableTransform.position.z), Camera.main.transform.position);
        Ray touchPointToWorldRay = Camera.main.ScreenPointToRay(this.gestureScreenPosition);
        Vector3 touchDestination = touchPointToWorldRay.GetPoint(distanceToCamera);

        return AdaptTouchDestination(touchDestination);
    }

    /// <summary>
    /// Each axis is clamped on its own, so a point outside on X keeps its Y and Z.
    /// </summary>
    private Vector3 AdaptTouchDestination(Vector3 touchDestination)
	{
		if (touchDestination.x < minPositionXOnDrag) 
		{
			touchDestination.x = minPositionXOnDrag;
		}
		if (touchDestination.x > maxPositionXOnDrag) 
		{
			touchDestination.x = maxPositionXOnDrag;
		}

		if (touchDestination.y < minPositionYOnDrag) 
		{
			touchDestination.y = minPositionYOnDrag;
		}
		if (touchDestination.y > maxPositionYOnDrag) 
		{
			touchDestination.y = maxPositionYOnDrag;
		}

		if (touchDestination.z < minPositionZOnDrag) 
		{
			touchDestination.z = minPositionZOnDrag;
		}
		if (touchDestination.z > maxPositionZOnDrag) 
		{
			touchDestination.z = maxPositionZOnDrag;
		}

		return touchDestination;
	}

    #endregion

    #region Unity methods

    static Comparison<RaycastHit> compareHitsByDepth = delegate (RaycastHit hit1, RaycastHit hit2)
    {
        return hit1.point.z.CompareTo(hit2.point.z);
    };

    /// <summary>
    /// Steering waits for at least two OnTouching passes. It sets velocity to the error times 20,
    /// so the body moves through physics; a target 0.5 units away gives 10 units per second.
    /// </summary>
    private void Update()
    {
        if (IsDragging && this.frameCount > 1)
        {
            draggingVelocity = (GetDragDestination() - interactableTransform.position) * velocityStrength;
            interactableRigidbody.velocity = draggingVelocity;

            if (lastTouchObject != null && lastTouchEventArgs != null)
            {
                OnTouching(lastTouchObject, lastTouchEventArgs);
            }
        }
        else
        {
            if (!IsDragging)
            {
                rigidbodyFrameCount++;
                // An idle body is woken on frames 30, 60 and so on after a drop.
                if (rigidbodyFrameCount % 30 == 0)
                {
                    interactableRigidbody.WakeUp();
                }
            }
        }

        // Cleared every frame, so the next gesture event or replay can run a pass.
        hasProcessedTouchThisFrame = false;
    }

    /// <summary>
    /// On entering the title state the active gesture is cancelled. Its Cancelled event is bound to
    /// OnTouchEnded.
    /// </summary>
    private void OnGameStateChanged()
    {
        if (GameManager.instance.gameState == GameState.GameTitle)
        {
            if (metaGesture != null)
            {
                metaGesture.Cancel();
            }
            else
            {
                transformGesture.Cancel();
            }
        }
    }

    /// <summary>
    /// Start position, scale and rotation are captured once here, so GetInitialPosition always
    /// returns the load-time position.
    /// </summary>
    private void Awake()
    {
        interactable = GetComponentInParent<Interactable>();
        interactableTransform = interactable.gameObject.transform;
        interactableRigidbody = interactable.rigidbody;

        whileDragAndDrop = interactable.GetComponents<IWhileDragAndDropEvents>();

        this.initialPosition = interactable.transform.position;
        this.initialScale = interactable.view.transform.localScale;
        this.initialRotation = interactable.view.transform.localRotation.eulerAngles;

        oldDraggingMaterial = interactable.surfaceCollider.material;

        rayForReceivers = new Ray();

        this.touchColliderScale = interactable.touchDetector.transform.localScale;
        this.touchColliderPosition = interactable.touchDetector.transform.localPosition;
    }

    /// <summary>
    /// MetaGesture takes priority: when both gestures exist, only its events are bound. Lookups are
    /// kept once found.
    /// </summary>
    private void OnEnable()
    {
        if (transformGesture == null)
        {
            transformGesture = GetComponent<TransformGesture>();
        }

        if (metaGesture == null)
        {
            metaGesture = GetComponent<MetaGesture>();
        }

        if (metaGesture != null)
        {
            metaGesture.TouchBegan += OnTouchStarted;
            metaGesture.TouchMoved += OnTouching;
            metaGesture.TouchEnded += OnTouchEnded;
            metaGesture.Cancelled += OnTouchEnded;
        }
        else
        {
            transformGesture.TransformStarted += OnTouchStarted;
            transformGesture.Transformed += OnTouching;
            transformGesture.TransformCompleted += OnTouchEnded;
            transformGesture.Cancelled += OnTouchEnded;
        }
    }

    private void OnDisable()
    {
        if (metaGesture != null)
        {
            metaGesture.TouchBegan -= OnTouchStarted;
            metaGesture.TouchMoved -= OnTouching;
            metaGesture.TouchEnded -= OnTouchEnded;
            metaGesture.Cancelled -= OnTouchEnded;
        }
        else
        {
            transformGesture.TransformStarted -= OnTouchStarted;
            transformGesture.Transformed -= OnTouching;
            transformGesture.TransformCompleted -= OnTouchEnded;
            transformGesture.Cancelled -= OnTouchEnded;
        }
    }

    /// <summary>
    /// Repeats the OnDisable unsubscribe, and leaves the game state event. Removing a handler that
    /// is not attached does nothing in C#.
    /// </summary>
    private void OnDestroy()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.gameStateChanged -= OnGameStateChanged;
        }

        if (metaGesture != null)
        {
            metaGesture.TouchBegan -= OnTouchStarted;
            metaGesture.TouchMoved -= OnTouching;
            metaGesture.TouchEnded -= OnTouchEnded;
            metaGesture.Cancelled -= OnTouchEnded;
        }
        else
        {
            transformGesture.TransformStarted -= OnTouchStarted;
            transformGesture.Transformed -= OnTouching;
            transformGesture.TransformCompleted -= OnTouchEnded;
            transformGesture.Cancelled -= OnTouchEnded;
        }
    }

    /// <summary>
    /// Paired with the removal in OnDestroy.
    /// </summary>
    private void Start()
    {
        GameManager.instance.gameStateChanged += OnGameStateChanged;
    }
    
    #endregion
}

/*
 * Turns an object into a bag: collectable interactables dropped on it are stored in a fixed-size
 * array, shrunk into the bag's view and hidden, and a tap empties it. Drops and taps are both
 * refused while the bag's own Interactable is busy. A drop sets it busy, and CheckIfCloseBag
 * clears it when the bag animation ends, so the two paths never overlap. Filling the last slot
 * switches to fullView. A tap throws every stored item back into the current room with physics
 * restored, then hides the bag and resets it to emptyView.
 */
using UnityEngine;
using TouchScript.Gestures;
using CalviLioKit;
using DG.Tweening;
using System;

public class ReceiverCollector : MonoBehaviour, IDragAndDropEvents
{
    public GameObject emptyView;
    public GameObject fullView;

    /// <summary>
    /// Read once in Awake to size the slot array; it must be at least 1, since CheckIfCloseBag
    /// reads the last slot.
    /// </summary>
    public int numCollectablesAllowed = 3;

    /// <summary>
    /// The Interactable on this object or a parent, which is the bag itself.
    /// </summary>
    private Interactable interactable;
    private InteractableCollectable[] collectables;
    private TapGesture tapGesture;
    private Transform startingGroup;
    private bool isDragging;

    void IDragAndDropEvents.OnDraggingOver(Interactable interactable)
    {}

    void IDragAndDropEvents.OnDragExit(Interactable interactable)
    {}

    public bool OnDragEndedOverThis(Interactable otherInteractable)
    {
        if (isDragging)
            return false;

        // Only items with a collectable part can go in.
        if (otherInteractable.collectable == null) return false;

        // bag is busy
        if (interactable.GetBusy()) return false;

        //If stored
        if (!StoreInteractable(otherInteractable.collectable)) return false;

        // stop physics
        interactable.SetBusy(true);
        // The slot was reserved before anything changed, so a full bag refuses the drop and leaves
        // the item untouched; from here the item is frozen and cut off from touch and from other
        // interactables while it flies in.
        otherInteractable.SetBusy(true);
        otherInteractable.rigidbody.isKinematic = true;
        otherInteractable.rigidbody.velocity = Vector3.zero;
        otherInteractable.betweenInteractablesTrigger.enabled = false;
        otherInteractable.betweenInteractablesCollider.enabled = false;
        otherInteractable.surfaceCollider.isTrigger = true;
        otherInteractable.touchDetector.enabled = false;

        // parent to bag
        otherInteractable.transform.SetParent(interactable.view.transform);
        otherInteractable.transform.localRotation = Quaternion.identity;

        // animations
        otherInteractable.transform.DOLocalJump(Vector3.zero, 1f, 1, 0.4f, false);
        // After the 0.4 s jump and shrink, the item is hidden and its scale reset to one so it
        // reappears at full size when the bag is emptied.
        otherInteractable.transform.DOScale(Vector3.zero, 0.4f).OnComplete(() => {
            otherInteractable.gameObject.SetActive(false);
            otherInteractable.transform.localScale = Vector3.one;
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.onStoreOnBag);
        });

        // animate bag
        interactable.view.transform.DOScale(new Vector3(1.2f, 0.8f, 1.2f), 0.1f).SetEase(Ease.OutQuint).SetDelay(0.3f);
        // The bag squashes from 0.3 s to 0.4 s and springs back over 0.5 s, so CheckIfCloseBag
        // runs at about 0.9 s, the earliest point the bag can stop being busy.
        interactable.view.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.4f).OnComplete(()=>
        {
            // check if full
            CheckIfCloseBag();
        });

        return true;
    }

    /// <summary>
    /// Slots fill from index 0 and a tap clears them all, so a filled last slot means the bag is
    /// full; for example, with 3 allowed, the third stored item fills index 2. A full bag rises to
    /// 0.5 and bounces back down before it stops being busy.
    /// </summary>
    private void CheckIfCloseBag()
    {
        // is full, can't store
        if (collectables[numCollectablesAllowed-1] != null)
        {
            emptyView.gameObject.SetActive(false);
            fullView.gameObject.SetActive(true);
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.onBagFull);

            //close bag animation            
            interactable.view.transform.DOLocalMoveY(0.5f, 0.2f, false).SetEase(Ease.OutQuint);
            interactable.view.transform.DOLocalMoveY(0f, 0.6f, false).SetEase(Ease.OutBounce).SetDelay(0.2f).OnComplete(()=> 
            {
                interactable.SetBusy(false);
            }); 
        }
        else
        {
            interactable.SetBusy(false);
        }
    }

    /// <summary>
    /// Puts the item in the first empty slot; false means every slot is taken.
    /// </summary>
    private bool StoreInteractable(InteractableCollectable collectable)
    {        
        for(int i = 0; i < collectables.Length; i++)
        {
            if(collectables[i] == null)
            {
                collectables[i] = collectable;
                return true; 
            }
        }
        return false;
    }

    private void OnTap(object obj, EventArgs ev)
    {
        // bag is busy
        if (interactable.GetBusy()) return;

        bool hadCollectable = false;

        // Clean toy collectable on counter
        if (GetComponentInParent<ToyStoreGift>() != null && GetComponentInParent<ToyStoreGift>().giftCounterReceiver != null)
        {
            // A bag inside a ToyStoreGift also marks that gift's counter as empty on tap.
            GetComponentInParent<ToyStoreGift>().giftCounterReceiver.isGiftOnCounter = false;
        }

        // Re enable collectables and physics
        for (int i = 0; i < collectables.Length; i++)
        {
            if (collectables[i] != null)
            {
                collectables[i].interactable.rigidbody.isKinematic = false;
                collectables[i].interactable.rigidbody.velocity = Vector3.zero;
                collectables[i].interactable.surfaceCollider.isTrigger = false;
                collectables[i].interactable.touchDetector.enabled = true;

                // Items go to the interactables group of the room SceneController reports as
                // current.
                collectables[i].interactable.transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);

                collectables[i].interactable.gameObject.SetActive(true);

                ChangeTransformOnDrag changeTransformDrag = collectables[i].interactable.GetComponent<ChangeTransformOnDrag>();

                if (changeTransformDrag != null)
                {
                    // Gives the item the view scale and rotation that its ChangeTransformOnDrag
                    // holds for the end of a drag, when it has that component.
                    collectables[i].interactable.view.transform.localScale = changeTransformDrag.ScaleOnEndDrag;
                    collectables[i].interactable.view.transform.localRotation = Quaternion.Euler(changeTransformDrag.RotationOnEndDrag);
                }

                // Pops the item out with 100 upward plus a random sideways push between -50 and 50
                // on x and z.
                collectables[i].interactable.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-50f, 50f), 100f, UnityEngine.Random.Range(-50f, 50f)));

                collectables[i].RestoreColliders();

                collectables[i].interactable.SetBusy(false);
                // Clearing the slot lets the bag take new items.
                collectables[i] = null;
                hadCollectable = true;
            }
        }


        var gesture = obj as TouchScript.Gestures.Gesture;
        // The tap's screen position places the smoke.
        EffectsController.instance.ShowSmokeParticles(gesture.ScreenPosition);


        // The bag hides on every tap, empty or not; if it has a cluster, it is handed back through
        // AddInteractableToCluster, and onOpenBag plays only when something came out.
        interactable.gameObject.SetActive(false);
        if (hadCollectable)
        {
            if (interactable.cluster != null)
            {
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.onOpenBag);
                interactable.cluster.AddInteractableToCluster();
                emptyView.gameObject.SetActive(true);
                fullView.gameObject.SetActive(false);
            }
            else if (startingGroup != null)
            {
                interactable.transform.SetParent(startingGroup);
            }

        }
        else
        {
            if (interactable.cluster != null)
                interactable.cluster.AddInteractableToCluster();
            emptyView.gameObject.SetActive(true);
            fullView.gameObject.SetActive(false);
        }



    }

    void Awake()
    {
        // Also searched in parents, so this script can sit on a child of the bag.
        interactable = GetComponentInParent<Interactable>();

        collectables = new InteractableCollectable[numCollectablesAllowed];

    }

    // Use this for initialization
    void Start()
    {
        // The tap comes from the bag's drag-and-drop object, which must carry a TapGesture.
        tapGesture = interactable.dragAndDrop.GetComponent<TapGesture>();
        tapGesture.Tapped += OnTap;

        emptyView.gameObject.SetActive(true);
        fullView.gameObject.SetActive(false);

    }
}

/*
 * Tracks a bill that came out of the ATM. The first drag while isOnAtm is set moves the bill into
 * the current room's interactables group, frees the ATM for its next tap and refreshes the ATM
 * view. Reset puts the bill back, inactive, in the group it started in.
 */
using UnityEngine;

public class ATM_Money : MonoBehaviour, IWhileDragAndDropEvents {

    public ATM atm;

    [HideInInspector]
    public bool isOnAtm;

    private Interactable interactable;
    private Transform startingGroup;

    public void Reset()
    {
        transform.SetParent(startingGroup);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
        interactable.rigidbody.isKinematic = false;

        // Putting the bill back raises billGroup's child count, so the empty view can hide again.
        atm.UpdateView();
    }

    void IWhileDragAndDropEvents.OnDrag()
    {
        if (isOnAtm)
        {
            // This will always use this room group because ATM exists only in this room
            transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);
            atm.OnBillRemoved();

            isOnAtm = false;

            atm.UpdateView();
        }
    }

    void IWhileDragAndDropEvents.OnDrop(bool isCaptured)
    {
    }

    void Awake()
    {
        interactable = GetComponent<Interactable>();
    }

    // Use this for initialization
    void Start () {
        startingGroup = transform.parent;
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// An item that fits a shelf slot of its size. While stored it is held in place with physics off;
/// behind a closed door it cannot be dragged.
/// </summary>
public class InteractableStorable : MonoBehaviour
{
	public StorableSize Size;

	/// <summary>
	/// The slot index in its receiver, -1 when free. The receiver sets and clears it.
	/// </summary>
	public int OrderInReceiver { get; set; } = -1;

	public ReceiverStorable receiverOwner { get; private set; }
	public bool IsStored { get; private set; }
	public Interactable interactable { get; private set; }

	private Door ownerDoor;

	private const float storeDuration = 0.3f;

	public void SetOwners(ReceiverStorable receiver, Door door)
	{
		receiverOwner = receiver;
		ownerDoor = door;
	}

	/// <summary>
	/// Moves the item to the world position (at once when instantly, else tweened).
	/// </summary>
	public void StoreInPosition(Vector3 position, bool instantly)
	{
		Store();
		if (instantly)
		{
			transform.position = position;
		}
		else
		{
			transform.DOMove(position, storeDuration).SetEase(Ease.OutQuint);
		}
	}

	/// <summary>
	/// Like StoreInPosition, also turning the item to the world rotation given in euler angles.
	/// </summary>
	public void StoreInPositionAndRotation(Vector3 position, Vector3 rotation, bool instantly)
	{
		StoreInPosition(position, instantly);
		if (instantly)
		{
			transform.rotation = Quaternion.Euler(rotation);
		}
		else
		{
			transform.DORotate(rotation, storeDuration).SetEase(Ease.OutQuint);
		}
	}

	/// <summary>
	/// The receiver frees the slot first (it still reads OrderInReceiver), then the owners are
	/// cleared and physics comes back. A drag in progress keeps gravity off until it ends.
	/// </summary>
	public void ReleaseFromStoring()
	{
		if (!IsStored)
		{
			return;
		}

		DOTween.Kill(transform);
		receiverOwner.OnReleasedStorable(interactable);

		receiverOwner = null;
		ownerDoor = null;
		IsStored = false;

		interactable.rigidbody.isKinematic = false;
		interactable.rigidbody.velocity = Vector3.zero;
		interactable.rigidbody.useGravity = interactable.useGravityOnStart && (interactable.dragAndDrop == null || !interactable.dragAndDrop.IsDragging);
	}

	/// <summary>
	/// False only while stored behind a door that is closed.
	/// </summary>
	public bool CanBeDragged()
	{
		return !IsStored || ownerDoor == null || ownerDoor.GetIfDoorOpen();
	}

	private void Store()
	{
		IsStored = true;
		interactable.rigidbody.velocity = Vector3.zero;
		interactable.rigidbody.useGravity = false;
		interactable.rigidbody.isKinematic = true;
	}

	private void Awake()
	{
		interactable = GetComponent<Interactable>();
	}
}

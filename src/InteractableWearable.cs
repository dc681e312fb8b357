using UnityEngine;

/// <summary>
/// An item a character can wear on a hand, the head or the body. While worn it hangs from the
/// character's pivot with physics and its own colliders off; the character's slot detector is what
/// takes it off again.
/// </summary>
public class InteractableWearable : MonoBehaviour
{
	/// <summary>
	/// Marks a hat: it goes only on the head, and only hats go there.
	/// </summary>
	public bool IsWearableOnHead;

	public bool IsWeared { get; private set; }

	private Interactable interactable;
	private Character character;
	private CharacterBodyPart bodyPart = CharacterBodyPart.None;

	/// <summary>
	/// A null pivot (a body part outside the four slots) leaves the item under its current parent.
	/// </summary>
	public void OnWearing(Character character, Transform parent, CharacterBodyPart bodyPart)
	{
		this.character = character;
		this.bodyPart = bodyPart;
		IsWeared = true;

		if (parent != null)
		{
			transform.SetParent(parent);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}

		interactable.rigidbody.velocity = Vector3.zero;
		interactable.rigidbody.useGravity = false;
		interactable.rigidbody.isKinematic = true;
		SetColliders(false);
	}

	/// <summary>
	/// Puts the item back into the current room with physics and tells the character the slot is
	/// free. wasDropped is set when it falls off (forced out by another item); it then gets a
	/// small push up and toward the camera. A drag in progress keeps gravity and the
	/// between-interactables collider off until it ends.
	/// </summary>
	public void ReleaseFromWearing(bool wasDropped)
	{
		if (!IsWeared)
		{
			return;
		}

		Character oldCharacter = character;
		CharacterBodyPart oldBodyPart = bodyPart;
		IsWeared = false;
		character = null;
		bodyPart = CharacterBodyPart.None;

		transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);
		transform.localRotation = Quaternion.identity;

		bool isDragging = interactable.dragAndDrop != null && interactable.dragAndDrop.IsDragging;
		interactable.rigidbody.isKinematic = false;
		interactable.rigidbody.useGravity = !isDragging && interactable.useGravityOnStart;
		SetColliders(true);
		if (isDragging)
		{
			interactable.betweenInteractablesCollider.enabled = false;
		}

		oldCharacter.OnReleasedWearable(oldBodyPart);

		if (wasDropped)
		{
			interactable.rigidbody.AddForce(new Vector3(0f, 100f, -50f));
		}
	}

	private void SetColliders(bool isEnabled)
	{
		interactable.surfaceCollider.enabled = isEnabled;
		interactable.betweenInteractablesCollider.enabled = isEnabled;
		interactable.betweenInteractablesTrigger.enabled = isEnabled;
		interactable.touchDetector.enabled = isEnabled;
	}

	private void Awake()
	{
		interactable = GetComponent<Interactable>();
	}
}

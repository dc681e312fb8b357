using UnityEngine;

/// <summary>
/// One of a character's four receiver colliders (layer 13, where the drag raycast looks). It passes
/// drags over it to the dragged item's InteractableWithCharacter, and puts a dropped wearable on
/// its body part when the character can take it.
/// </summary>
public class CharacterReceiver : MonoBehaviour, IDragAndDropEvents {

	public Character character;
	public CharacterBodyPart bodyPart;

	public void OnDraggingOver(Interactable interactable) {
		InteractableWithCharacter withCharacter = interactable.GetComponent<InteractableWithCharacter>();
		if (withCharacter != null) {
			withCharacter.OnDraggingOverCharacter(character);
		}
	}

	public void OnDragExit(Interactable interactable) {
		InteractableWithCharacter withCharacter = interactable.GetComponent<InteractableWithCharacter>();
		if (withCharacter != null) {
			withCharacter.OnDraggingExitCharacter(character);
		}
	}

	/// <summary>
	/// Returns true when the item was taken: by its own OnReleasedOnCharacter, or worn on this body
	/// part. Character.RestoreWearablesState also calls this directly.
	/// </summary>
	public bool OnDragEndedOverThis(Interactable interactable) {
		InteractableWithCharacter withCharacter = interactable.GetComponent<InteractableWithCharacter>();
		if (withCharacter != null && withCharacter.OnReleasedOnCharacter(character)) {
			return true;
		}
		if (CanWear(interactable)) {
			character.OnDragInteractable(interactable, bodyPart);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hats go only on the head, and the head takes only hats, while canWearInHead is set. Nothing
	/// is taken while the character cannot catch interactables (e.g. on a seat that forbids it).
	/// </summary>
	bool CanWear(Interactable interactable) {
		if (interactable.wearable == null || !character.CanCatchInteractables) {
			return false;
		}
		if (bodyPart == CharacterBodyPart.Head) {
			return character.canWearInHead && interactable.wearable.IsWearableOnHead;
		}
		return !interactable.wearable.IsWearableOnHead;
	}
}

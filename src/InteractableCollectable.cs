using UnityEngine;

/// <summary>
/// An item the bag (ReceiverCollector) can swallow and spill again.
/// </summary>
public class InteractableCollectable : MonoBehaviour
{
	public Interactable interactable { get; private set; }

	/// <summary>
	/// Turns back on the between-interactables collider and trigger, which the bag turned off when
	/// it took the item (the bag restores the rest itself).
	/// </summary>
	public void RestoreColliders()
	{
		interactable.betweenInteractablesCollider.enabled = true;
		interactable.betweenInteractablesTrigger.enabled = true;
	}

	private void Awake()
	{
		interactable = GetComponent<Interactable>();
	}
}

/// <summary>
/// Components beside a ReceiverCluster told when a member is collected or released.
/// </summary>
public interface IClusterEvents {
	void OnInteractableCollected(Interactable interactable);
	void OnInteractableReleased(Interactable interactable);
}

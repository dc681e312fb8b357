/// <summary>
/// Components beside a ReceiverStorable told when an item is stored or taken out.
/// </summary>
public interface IReceiverStorableEvents {
	void OnStoredInteractable(Interactable interactable);
	void OnReleasedInteractable(Interactable interactable);
}

/// <summary>
/// A receiver told about an interactable dragged over it, leaving it and dropped on it.
/// </summary>
public interface IDragAndDropEvents {
	void OnDraggingOver(Interactable interactable);
	void OnDragExit(Interactable interactable);
	// Returns true when the receiver took the interactable.
	bool OnDragEndedOverThis(Interactable interactable);
}

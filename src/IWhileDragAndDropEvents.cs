/// <summary>
/// Components on a dragged interactable told when its drag starts and ends.
/// </summary>
public interface IWhileDragAndDropEvents {
	void OnDrag();
	void OnDrop(bool isCaptured);
}

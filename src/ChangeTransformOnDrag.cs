using UnityEngine;

/// <summary>
/// The view's scale and rotation (euler angles) an item takes when a drag of it ends, and when it
/// comes out after being carried, e.g. spilled from the bag.
/// </summary>
public class ChangeTransformOnDrag : MonoBehaviour, IWhileDragAndDropEvents
{
	public Vector3 ScaleOnEndDrag = Vector3.one;
	public Vector3 RotationOnEndDrag;

	public void OnDrag()
	{
	}

	public void OnDrop(bool isCaptured)
	{
		GameObject view = GetComponent<Interactable>().view;
		view.transform.localScale = ScaleOnEndDrag;
		view.transform.localRotation = Quaternion.Euler(RotationOnEndDrag);
	}
}

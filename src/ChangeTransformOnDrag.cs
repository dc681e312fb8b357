using UnityEngine;

/// <summary>
/// The view's scale and rotation (euler angles) an item takes when it comes out after being
/// carried, e.g. spilled from the bag.
/// </summary>
public class ChangeTransformOnDrag : MonoBehaviour
{
	public Vector3 ScaleOnEndDrag = Vector3.one;
	public Vector3 RotationOnEndDrag;
}

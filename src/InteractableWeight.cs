using UnityEngine;

/// <summary>
/// How heavy an item is, for the scale and the barcode reader.
/// </summary>
public class InteractableWeight : MonoBehaviour
{
	public float weight;
}

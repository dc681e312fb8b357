using UnityEngine;

/// <summary>
/// Marks the scene's storage pool of clothes (SceneController finds it among its children).
/// </summary>
public class ClothesStoragePool : MonoBehaviour
{
}

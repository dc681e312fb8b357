using UnityEngine;

/// <summary>
/// Marks the scene's pool of clothes (SceneController finds it by name).
/// </summary>
public class ClothesPool : MonoBehaviour
{
}

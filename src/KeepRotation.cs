/*
 * Forces world rotation to identity every frame, cancelling rotation inherited from parents.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}

using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;

/// <summary>
/// Class to store the original parent of a hat 
/// </summary>
public class ButtonHat : MonoBehaviour
{
    public InteractableWearable originalHat;

    public Transform originalParent{ get; private set; }

    /// <summary>
    /// This is captured in Awake, before anything can reparent the hat, so it stays the hat's
    /// starting parent.
    /// </summary>
    private void Awake(){
        originalParent = transform.parent;
    }
}

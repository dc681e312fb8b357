/*
 * Lets a drag on this object pull one item off the assigned ClothesRack: each Transformed event
 * from the TransformGesture hands the gesture to clothesRack.ReleaseInteractableCluster.
 */
using UnityEngine;
using DG.Tweening;
using System;
using TouchScript.Gestures;
using CalviLioKit;

public class DragAndDropFromDressRack : MonoBehaviour
{
    public ClothesRack clothesRack;

    private BoxCollider2D touchCollider;
    private TransformGesture transformGesture;

    private void OnTouchStarted(object obj, EventArgs ev)
    {
        // This object, gesture included, is inactive for 0.3 s until the DOTween sequence
        // reactivates it, which limits how often a continuing drag can release another item.
        touchCollider.gameObject.SetActive(false);

        clothesRack.ReleaseInteractableCluster(obj as TouchScript.Gestures.Gesture);
       
        var sequence = DOTween.Sequence();
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(() =>
        {
            touchCollider.gameObject.SetActive(true);
        });
    }

    // Use this for initialization
    void Start ()
    {
        transformGesture = GetComponent<TransformGesture>();
        touchCollider = GetComponent<BoxCollider2D>();
        transformGesture.Transformed += OnTouchStarted;
    }
}

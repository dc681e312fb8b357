/*
 * Treats a sliding door as open only while it is open and its paired door otherDoor is not.
 */
using UnityEngine;
using DG.Tweening;
using TouchScript.Gestures;

public class SlidingDoor : Door {
    public Door otherDoor;

    public override bool GetIfDoorOpen()
    {
        return isDoorOpen && !otherDoor.isDoorOpen;
    }
}

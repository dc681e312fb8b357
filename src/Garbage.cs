/*
 * When disposed, tells its dispatcher that the location no longer holds garbage.
 */
using UnityEngine;

public class Garbage : MonoBehaviour, IDisposeEvents
{
    public LocationGarbageDispatcher locationGarbageDispatcher;

    void IDisposeEvents.OnDispose()
    {
        locationGarbageDispatcher.OnGarbageReleased();
    }
}

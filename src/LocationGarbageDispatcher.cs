/*
 * Keeps at most one piece of garbage in a location. Each time the location-changed message fires
 * while this location is the current room and no garbage is out, there is a one-in-four chance to
 * show a random garbage object at a random spawn point with its physics turned back on. The object
 * stays tracked until OnGarbageReleased clears it.
 */
using CalviLioKit;
using UnityEngine;

public class LocationGarbageDispatcher : MonoBehaviour
{
    public RoomController location;
    public Interactable[] garbageObjects;
    public Transform[] spawnPoints;

    private Interactable garbageInLocation;

    public void OnGarbageReleased()
    {
        garbageInLocation = null;
    }

    /// <summary>
    /// Runs on every kMessageLocationChanged message, but acts only when this location is the current room.
    /// </summary>
    void OnLocationChanged()
    {
        if (SceneController.instance.GetActualRoom() == location
            && garbageInLocation == null)
        {
            // Integer Random.Range excludes the max, so rand is 1 to 4 and the spawn chance is
            // 25%.
            int rand = Random.Range(1, 5);
            if (rand == 1)
            {
                int garbageIndex = Random.Range(0, garbageObjects.Length);
                garbageInLocation = garbageObjects[garbageIndex];

                garbageInLocation.gameObject.SetActive(true);

                garbageInLocation.rigidbody.isKinematic = false;
                garbageInLocation.rigidbody.useGravity = garbageInLocation.useGravityOnStart;
                garbageInLocation.surfaceCollider.isTrigger = false;

                int spawnPointIndex = Random.Range(0, spawnPoints.Length);
                garbageInLocation.transform.position = spawnPoints[spawnPointIndex].transform.position;
                garbageInLocation.SetBusy(false);
            }

        }
    }
    
    void Start()
    {
        MessageKit.AddObserver(GameDelegate.kMessageLocationChanged, OnLocationChanged);

        // All garbage starts hidden until a spawn activates one.
        for (int i = 0; i < garbageObjects.Length; i++)
            garbageObjects[i].gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        MessageKit.RemoveObserver(GameDelegate.kMessageLocationChanged, OnLocationChanged);
    }
}

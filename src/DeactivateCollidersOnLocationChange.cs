/*
 * Enables this room's box colliders only while SceneController reports this object's
 * RoomController as the current room, rechecking on each location-changed message and once shortly
 * after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalviLioKit;

public class DeactivateCollidersOnLocationChange : MonoBehaviour {
	
	public BoxCollider[] locationColliders;

	private RoomController roomController;

	private void ToggleCollidersOnLocationChange () {
		RoomController actualRoomController = SceneController.instance.GetActualRoom();
		for (int i = 0; i < locationColliders.Length; i++) {
			locationColliders[i].enabled = actualRoomController == roomController;
		}
	}

	private IEnumerator Start () {
	
		roomController = GetComponent<RoomController>();

		// Subscribing before the delayed first check means a location change during the 0.1 second
		// wait is still handled.
		MessageKit.AddObserver(GameDelegate.kMessageLocationChanged,ToggleCollidersOnLocationChange);
		yield return new WaitForSeconds(0.1f);
		ToggleCollidersOnLocationChange();
		yield return new WaitForSeconds(2);

	}

	private void OnDestroy () {
		MessageKit.RemoveObserver(GameDelegate.kMessageLocationChanged,ToggleCollidersOnLocationChange);
	}

}

/*
 * When a dragged Interactable is dropped on this object, it is handed back to physics and pushed
 * along rejectionDirection, thirty times harder when it has a character, and the method returns
 * false.
 */
using UnityEngine;

public class RejectInteractable : MonoBehaviour,IDragAndDropEvents {

	public Vector3 rejectionDirection;
	public float rejectionForce;

	void IDragAndDropEvents.OnDraggingOver (Interactable interactable) {
		
	}

	void IDragAndDropEvents.OnDragExit (Interactable interactable) {
		
	}

	bool IDragAndDropEvents.OnDragEndedOverThis (Interactable interactable) {
		
			interactable.rigidbody.isKinematic = false;
			interactable.rigidbody.useGravity = true;
			interactable.betweenInteractablesCollider.gameObject.SetActive(true);
			interactable.surfaceCollider.isTrigger = false;
			float force = rejectionForce;
			if(interactable.character != null) {
				force = force * 30;
			}
			interactable.rigidbody.AddForce (rejectionDirection*force);	
	
		return false;
	}
}

/*
 * Lets a transform gesture on one of a character's body parts pull off the wearable on that part.
 * On each Transformed event it looks up the Interactable in the matching slot. If that item has a
 * wearable, the wearable is released and the gesture is passed to the item's drag handler so it
 * takes the touch focus. The character's own touch detector is also switched off for half a
 * second.
 */
using System;
using DG.Tweening;
using CalviLioKit;
using TouchScript.Gestures;
using UnityEngine;

public class ReleaseWearable : MonoBehaviour {

	public Character Character;
	public CharacterBodyPart BodyPart;
	private TransformGesture transformGesture;
	private Interactable interactable;

	private void OnTransformed(object obj, EventArgs ev) {

		Interactable wearableInteractable = null;
		Debug.Log("ReleasingWearable");
		switch(BodyPart) {
		case CharacterBodyPart.Head:
			if(Character.HeadInteractable != null) {
				wearableInteractable = Character.HeadInteractable.GetComponent<Interactable>();
			}
			break;
		case CharacterBodyPart.LeftArm:
			if(Character.LeftHandInteractable != null) {
				wearableInteractable = Character.LeftHandInteractable.GetComponent<Interactable>();
			}
			break;
		case CharacterBodyPart.RightArm:
			if(Character.RightHandInteractable != null) {
				wearableInteractable = Character.RightHandInteractable.GetComponent<Interactable>();
			}
			break;
		case CharacterBodyPart.WholeBody:
			if(Character.BodyInteractable != null) {
				wearableInteractable = Character.BodyInteractable.GetComponent<Interactable>();
			}
			break;
		default:
			break;
		}

		if(wearableInteractable != null && wearableInteractable.wearable != null ) {
			interactable.touchDetector.enabled = false;
			// The sequence plays on its own and switches the character's touch detector back on
			// after 0.5 seconds.
			Sequence seq = DOTween.Sequence();
			seq.AppendInterval(0.5f);
			seq.AppendCallback(() => {
				interactable.touchDetector.enabled = true;
			});
			wearableInteractable.wearable.ReleaseFromWearing(false);
			wearableInteractable.touchDetector.GetComponent<InteractableDragAndDrop>().ForceTouchFocusOnPosition(obj as Gesture);
		}
	}

	private void OnEnable () {
		// The gesture is fetched here because OnEnable runs before Start.
		if(transformGesture == null) {
			transformGesture = GetComponent<TransformGesture>();
		}
		transformGesture.Transformed += OnTransformed;
	}

	private void OnDisable () {
		transformGesture.Transformed -= OnTransformed;
	}

	private void OnDestroy () {
		transformGesture.Transformed -= OnTransformed;
	}



	private void Start () {
		interactable = Character.GetComponent<Interactable>();
	}

}

/*
 * Turns touches on a captor's detector into CaptureCharacter calls. A transform (drag) gesture
 * releases the held character and hands over the gesture, or goes to
 * OnDragWithoutCapturedCharacter when nobody is held, and a tap goes to OnTouchDetectorTap.
 * Handlers are subscribed in OnEnable and removed in OnDisable and OnDestroy.
 */
using UnityEngine;
using TouchScript.Hit;
using TouchScript.Gestures;
using TouchScript.Pointers;

public class CaptureCharacterTouch : MonoBehaviour {
	private CaptureCharacter captureCharacter;
	private BoxCollider2D touchCollider;
	private TransformGesture transformGesture;
	private TapGesture tapGesture;

	void OnDrag(object obj, System.EventArgs ev){
        Gesture gesture = obj as Gesture;
		if (captureCharacter.isSomeoneCaptured) {
			captureCharacter.ReleaseCapturedCharacter (gesture);
		} else {
			captureCharacter.OnDragWithoutCapturedCharacter (gesture);
		}
	}

	void OnTap(object obj, System.EventArgs ev){
		captureCharacter.OnTouchDetectorTap ();
	}

	/// <summary>
	/// Keeps the detector's world rotation at identity while it is enabled, however its parents are
	/// rotated.
	/// </summary>
	void Update(){
		if (touchCollider.enabled) {
			transform.rotation = Quaternion.identity;
		}
	}

	void OnEnable () {
		tapGesture.Tapped += OnTap;
		transformGesture.Transformed += OnDrag;
	}

	void OnDisable(){
		tapGesture.Tapped -= OnTap;
		transformGesture.Transformed -= OnDrag;
	}

	void OnDestroy(){
		tapGesture.Tapped -= OnTap;
		transformGesture.Transformed -= OnDrag;
	}

	void Awake () {
		tapGesture = GetComponent<TapGesture> ();
		touchCollider = GetComponent<BoxCollider2D> ();
		transformGesture = GetComponent<TransformGesture> ();
		captureCharacter = GetComponentInParent<CaptureCharacter> ();
	}
}

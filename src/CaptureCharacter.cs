/*
 * Lets a scene object hold one dragged character in a fixed pose until a drag on its touch
 * detector frees it. Drag events arrive through IDragAndDropEvents. OnDragEndedOverThis captures
 * an accepted character: it reparents the character under parentAnchorWhenCaptured, freezes its
 * rigidbody and applies a position, rotation and animation chosen by the character's kind.
 * ReleaseCapturedCharacter undoes this and returns the character to the current room. The internal
 * touch detector is enabled only while a character is held, and an optional
 * ICaptureCharacterEvents component on the same object is told of hovers, captures, releases and
 * taps.
 */
using UnityEngine;
using TouchScript.Hit;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using CalviLioKit;

public class CaptureCharacter : MonoBehaviour,IDragAndDropEvents {
	/// <summary>
	/// The captured character's transform is moved under this parent, so the per-kind positions
	/// below are local to it.
	/// </summary>
	[Header("Parent Transform when captured")]
	public Transform parentAnchorWhenCaptured;

	[Header("Transform values when captured")]
	public Vector3 adultPositionWhenCaptured;
	public Vector3 adultRotationWhenCaptured;
	[Header("Character pose when captured")]
	public CharacterAnimation adultAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;

	[Space(10)]
	public Vector3 kidPositionWhenCaptured;
	public Vector3 kidRotationWhenCaptured;
	public CharacterAnimation kidAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;

	[Space(10)]
	public Vector3 babyPositionWhenCaptured;
	public Vector3 babyRotationWhenCaptured;
	public CharacterAnimation babyAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;

	[Space(10)]
	public Vector3 dogPositionWhenCaptured;
	public Vector3 dogRotationWhenCaptured;
	public CharacterAnimation catAnimationWhenCaptured = CharacterAnimation.SIT_DOWN;

	[Header("Rotation behaviour when captured")]
	public Transform rotationAnchor;
	public bool ignoreViewRotation = false;
	[Space(10)]
	public bool characterEyesNormalVisible = false;
	public bool characterEyesSmileVisible = true;
	public bool characterEyesSurpriseVisible = false;
	public bool characterMouthVisible = true;

	[Header("Capture Only a Type of Character")]
	public CharacterType characterType = CharacterType.Any;

	[Header("Allow Captured Character to Catch Interactables")]
	public bool allowCharacterCatchInHand = false;

	[Header("Allow changes in Character animations")]
	public bool allowAnimationChanges = true;

	/// <summary>
	/// True from a successful capture until ReleaseCapturedCharacter runs; while it is true, no
	/// other character is accepted.
	/// </summary>
	public bool isSomeoneCaptured { get; private set; }

	private Interactable characterCaptured;

   	private ICaptureCharacterEvents characterEvents;

   	/// <summary>
   	/// Filled by kind in OnDragEndedOverThis. A type that matches none of the branches reuses
   	/// whatever the previous capture left here, or the field defaults.
   	/// </summary>
   	private Vector3 characterPositionWhenCaptured;
   	private Vector3 characterRotationWhenCaptured;
   	private CharacterAnimation characterAnimationWhenCaptured;

	/// <summary>
	/// First BoxCollider2D on this object or its children. It is disabled in Awake, enabled on
	/// capture and disabled again on release, so it only takes touches while someone is held.
	/// </summary>
	private BoxCollider2D touchDetector;

	/// <summary>
	/// Forwards the hover to the listener only for a character that could be captured right now;
	/// nothing is sent while the slot is full.
	/// </summary>
	public void OnDraggingOver(Interactable interactable){
		bool isCharacterAcceptableToBeCaptured = interactable.character != null && ((interactable.character.CharacterType & characterType) > CharacterType.None);
		if (interactable.character != null && !isSomeoneCaptured && isCharacterAcceptableToBeCaptured) {
			if (characterEvents != null) {
				characterEvents.OnDragCharacterOver (interactable);
			}
		}
	}

	public void OnDragExit(Interactable interactable){
		bool isCharacterAcceptableToBeCaptured = interactable.character != null && ((interactable.character.CharacterType & characterType) > CharacterType.None);
		if (interactable.character != null && !isSomeoneCaptured && isCharacterAcceptableToBeCaptured) {
			if (characterEvents != null) {
				characterEvents.OnDragCharacterExit (interactable);
			}
		}
	}

	/// <summary>
	/// Must only be called while a character is held, because characterCaptured is used without a
	/// null check. Restores the character's pose, detectors, physics and parent, then passes the
	/// gesture on when the release came from a drag. The listener is notified before the references
	/// are cleared.
	/// </summary>
	public void ReleaseCapturedCharacter(TouchScript.Gestures.Gesture gesture = null) {

		characterCaptured.betweenInteractablesCollider.enabled = true;
		characterCaptured.character.IsCaptured = false;
		characterCaptured.character.CharacterAnimation.AllowPoseChange = true;
		characterCaptured.character.CharacterAnimation.ShowAnimation (CharacterAnimation.IDLE);
		characterCaptured.character.CharacterAnimation.ShowEyesNormal ();
		characterCaptured.character.CharacterAnimation.SetMouthVisible (false);
		characterCaptured.character.CanCatchInteractables = true;
		characterCaptured.character.canWearInHead = true;
		// The hand, head and body detectors are re-enabled only for slots that still hold an item.
		if (characterCaptured.character.LeftHandInteractable != null) {
			characterCaptured.character.LeftHandTouchDetector.enabled = true;
		}
		if (characterCaptured.character.RightHandInteractable != null) {
			characterCaptured.character.RightHandTouchDetector.enabled = true;
		}
		if (characterCaptured.character.HeadInteractable != null) {
			characterCaptured.character.HeadTouchDetector.enabled = true;
		}
		if (characterCaptured.character.BodyInteractable != null) {
			characterCaptured.character.BodyTouchDetector.enabled = true;
		}

		characterCaptured.rigidbody.useGravity = false;
		characterCaptured.rigidbody.isKinematic = false;
		// Moves the character under the current room's transform, taking it out of the captor's
		// hierarchy.
		characterCaptured.transform.SetParent (SceneController.instance.GetActualRoom ().transform);
		characterCaptured.transform.localRotation = Quaternion.identity;

		// Resets the view offsets that the capture rotation branches may have set.
		characterCaptured.view.transform.localPosition = Vector3.zero;
		characterCaptured.view.transform.localRotation = Quaternion.identity;

		touchDetector.enabled = false;
		characterCaptured.touchDetector.enabled = true;

        // Only drag-driven releases carry a gesture; Character.MoveToNewRoom calls this without
        // one.
        if (gesture != null)
        {
            characterCaptured.touchDetector.GetComponent<InteractableDragAndDrop>().ForceTouchFocusOnPosition(gesture);
        }

		if (characterEvents != null) {
			characterEvents.OnCharacterReleased (characterCaptured);
		}

		characterCaptured.character.SetCaptor (null);
		characterCaptured = null;

		isSomeoneCaptured = false;
	}

	public void OnDragWithoutCapturedCharacter(TouchScript.Gestures.Gesture gesture){
	}

	/// <summary>
	/// Returns true when the character is captured. Otherwise the decision goes to the listener's
	/// OnOtherInteractableCaptured, or the method returns false when there is no listener.
	/// </summary>
	public bool OnDragEndedOverThis(Interactable interactable){
		bool isCharacterAcceptableToBeCaptured = interactable.character != null && ((interactable.character.CharacterType & characterType) > CharacterType.None);
		if (interactable.character != null && !isSomeoneCaptured && isCharacterAcceptableToBeCaptured) {
			// allowSounds stays false until 0.1 s after Start, so captures made during scene setup
			// play no sound.
			if (allowSounds) {
				GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnCharacterCaptured, SoundKitChannel.SFX_CHANNEL);
			}
			// The character's own colliders are switched off so that further touches reach this
			// captor's detector instead.
			interactable.betweenInteractablesCollider.enabled = false;
			interactable.touchDetector.enabled = false;
			touchDetector.enabled = true;
			isSomeoneCaptured = true;
			characterCaptured = interactable;
			characterCaptured.character.CanCatchInteractables = allowCharacterCatchInHand;
			characterCaptured.character.IsCaptured = true;

			// Adults and kids are picked by flag tests, while Baby and Dog must match exactly.
			if ((interactable.character.CharacterType & (CharacterType.Adult_Male | CharacterType.Adult_Female)) > CharacterType.None) {
				characterPositionWhenCaptured = adultPositionWhenCaptured;
				characterRotationWhenCaptured = adultRotationWhenCaptured;
				characterAnimationWhenCaptured = adultAnimationWhenCaptured;
			} else {
				if ((interactable.character.CharacterType & (CharacterType.Kid_Male | CharacterType.Kid_Female)) > CharacterType.None) {
					characterPositionWhenCaptured = kidPositionWhenCaptured;
					characterRotationWhenCaptured = kidRotationWhenCaptured;
					characterAnimationWhenCaptured = kidAnimationWhenCaptured;
				} else {
					if (interactable.character.CharacterType == CharacterType.Baby) {
						characterPositionWhenCaptured = babyPositionWhenCaptured;
						characterRotationWhenCaptured = babyRotationWhenCaptured;
						characterAnimationWhenCaptured = babyAnimationWhenCaptured;
					} else {
						if (interactable.character.CharacterType == CharacterType.Dog) {
							characterPositionWhenCaptured = dogPositionWhenCaptured;
							characterRotationWhenCaptured = dogRotationWhenCaptured;
							characterAnimationWhenCaptured = catAnimationWhenCaptured;
						}
					}
				}
			}

			interactable.character.CharacterAnimation.AllowPoseChange = false;
			interactable.character.CharacterAnimation.ShowAnimation (characterAnimationWhenCaptured);
			interactable.character.CharacterAnimation.SetMouthVisible (characterMouthVisible);
			if (characterEyesNormalVisible) {
				interactable.character.CharacterAnimation.ShowEyesNormal ();
			} else if (characterEyesSmileVisible) {
				interactable.character.CharacterAnimation.ShowEyesSmile ();
			} else if (characterEyesSurpriseVisible) {
				interactable.character.CharacterAnimation.ShowEyesSurprise ();
			}

			// Velocity is zeroed before the body turns kinematic, which stops any motion left over
			// from the drag.
			interactable.rigidbody.useGravity = false;
			interactable.rigidbody.velocity = Vector3.zero;
			interactable.rigidbody.isKinematic = true;
			// All four wearable detectors are disabled here, whichever slots are filled.
			characterCaptured.character.LeftHandTouchDetector.enabled = false;
			characterCaptured.character.RightHandTouchDetector.enabled = false;
			characterCaptured.character.HeadTouchDetector.enabled = false;
			characterCaptured.character.BodyTouchDetector.enabled = false;
			interactable.transform.SetParent (parentAnchorWhenCaptured);
			interactable.transform.localPosition = characterPositionWhenCaptured;

            // With ignoreViewRotation the root transform takes the rotation directly; otherwise
            // the rotation goes on the view. Example: an anchor world Euler of (0, 90, 0) plus a
            // kind rotation of (0, 10, 0) gives a view rotation of (0, 100, 0).
            if (ignoreViewRotation) {
                interactable.transform.localRotation = Quaternion.Euler(characterRotationWhenCaptured);
            }
            else if (rotationAnchor != null) {
				interactable.view.transform.localRotation = Quaternion.Euler(rotationAnchor.transform.rotation.eulerAngles + characterRotationWhenCaptured);
            } else{
                interactable.view.transform.localRotation = Quaternion.Euler(characterRotationWhenCaptured);
            }

			if (characterEvents != null) {
				characterEvents.OnCharacterCaptured (interactable);
			}

			// The character keeps this reference, so Character.MoveToNewRoom can release it
			// through this captor.
			characterCaptured.character.SetCaptor (this);
            return true;
        }
        else {
            if (characterEvents != null) {
                return characterEvents.OnOtherInteractableCaptured(interactable);
            }
            return false;
        }
    }

	/// <summary>
	/// characterCaptured is null if the tap arrives while nobody is held, and the listener receives
	/// it as it is.
	/// </summary>
	public void OnTouchDetectorTap(){
		if (characterEvents != null) {
			characterEvents.OnTouchDetectorTap (characterCaptured);
		}
	}

	void Awake () {
		touchDetector = GetComponentInChildren<BoxCollider2D> ();
		characterEvents = GetComponent<ICaptureCharacterEvents> ();
		touchDetector.enabled = false;
	}

	private bool allowSounds  = false;
	/// <summary>
	/// Coroutine started from Start that sets allowSounds to true after a 0.1 second wait.
	/// </summary>
	private IEnumerator AllowSounds(){
		yield return new WaitForSeconds (0.1f);
		allowSounds = true;
	}

	void Start(){
		StartCoroutine (AllowSounds ());
	}
}

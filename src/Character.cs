/*
 * Holds a character's kind, body pivots and four wearable slots (left hand, right hand, head,
 * body), each paired with a touch detector that is enabled while its slot holds an item.
 * OnDragInteractable fills a slot, releasing any previous item, and OnReleasedWearable empties it.
 * KeepWearablesState and RestoreWearablesState park all worn items in storedWearables and later
 * put them back through the body-part receivers. The class also remembers which CaptureCharacter
 * holds it, so a move to another room can release it first, and it tracks its room and depth
 * numbers.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	/// <summary>
	/// Flag-typed kind. Capture code tests it with bitwise masks, while PlayNormalSound and
	/// OnDragInteractable compare it by exact value.
	/// </summary>
	public CharacterType CharacterType;
	public CharacterJob characterJob;
	public Transform HeadPivot;
	public Transform LeftHandPivot;
	public Transform RightHandPivot;
	public Transform BodyPivot;
	public Transform mouthPivot;
	public BoxCollider2D LeftHandTouchDetector;
	public BoxCollider2D RightHandTouchDetector;
	public BoxCollider2D HeadTouchDetector;
	public BoxCollider2D BodyTouchDetector;

	/// <summary>
	/// Set and cleared by CaptureCharacter on capture and release.
	/// </summary>
	public bool IsCaptured;
	[HideInInspector]public bool isSleeping;
	[HideInInspector]
	public bool isLying;
	[HideInInspector]
	public bool isSitting;
	[HideInInspector]
	public bool isUsingBothHands;

    public CharacterAnimationsBase CharacterAnimation  { get; private set; }
    /// <summary>
    /// On capture the captor sets this to its allowCharacterCatchInHand value, and release sets it
    /// back to true.
    /// </summary>
    public bool CanCatchInteractables = true;
    public bool canWearInHead = true;
    public CharacterLook characterLook { get; private set; }

    public InteractableWearable LeftHandInteractable;
	public InteractableWearable RightHandInteractable;
	public InteractableWearable HeadInteractable;
	public InteractableWearable BodyInteractable;

	/// <summary>
	/// Room and depth numbers passed to SceneController.GetRoom to find the room this character is
	/// in.
	/// </summary>
	public int ActualRoomNumber;
	public int ActualDepthNumber;

	/// <summary>
	/// RestoreWearablesState reattaches stored items through these receivers, so each one must
	/// carry a CharacterReceiver.
	/// </summary>
	public BoxCollider LeftArmReceiver;
	public BoxCollider RightArmReceiver;
	public BoxCollider HeadReceiver;
	public BoxCollider BodyReceiver;

    private CaptureCharacter characterCaptor;

    /// <summary>
    /// Fixed slots: 0 is the left hand, 1 the right hand, 2 the head and 3 the body; a null entry
    /// means nothing is stored for that slot.
    /// </summary>
    private InteractableWearable[] storedWearables = new InteractableWearable[4];

    /// <summary>
    /// Disables all four wearable detectors before storing the captor; passing null clears the
    /// captor.
    /// </summary>
    public void SetCaptor(CaptureCharacter newCharacterCaptor) {
        DisableInteractablesTouchDetectors();
        characterCaptor = newCharacterCaptor;
    }

    public CaptureCharacter GetCaptor() {
        return characterCaptor;
    }

    /// <summary>
    /// Returns the worn head item if there is one, otherwise the first stored item marked
    /// IsWearableOnHead, or null when neither exists.
    /// </summary>
    public InteractableWearable GetHat()
    {
        InteractableWearable hat = null;

        if (HeadInteractable != null)
        {
            hat = HeadInteractable;
        }
        else
        {
            for (int i = 0; i < storedWearables.Length; i++)
            {
                if (storedWearables[i] != null && storedWearables[i].IsWearableOnHead)
                {
                    hat = storedWearables[i];
                    break;
                }
            }
        }
        return hat;
    }

    /// <summary>
    /// For each filled slot, detaches the item without force, hides its GameObject, stores it at
    /// the matching index and empties the slot.
    /// </summary>
    public void KeepWearablesState() {
        if (LeftHandInteractable != null) {
            storedWearables[0] = LeftHandInteractable;
            storedWearables[0].ReleaseFromWearing(false);
			storedWearables [0].gameObject.SetActive (false);
            LeftHandInteractable = null;
        }
        if (RightHandInteractable != null) {
            storedWearables[1] = RightHandInteractable;
            storedWearables[1].ReleaseFromWearing(false);
			storedWearables [1].gameObject.SetActive (false);
            RightHandInteractable = null;
        }
        if (HeadInteractable != null) {
            storedWearables[2] = HeadInteractable;
            storedWearables[2].ReleaseFromWearing(false);
			storedWearables [2].gameObject.SetActive (false);
            HeadInteractable = null;
        }
        if (BodyInteractable != null) {
            storedWearables[3] = BodyInteractable;
            storedWearables[3].ReleaseFromWearing(false);
			storedWearables [3].gameObject.SetActive (false);
            BodyInteractable = null;
        }
    }

    /// <summary>
    /// Reactivates each stored item and hands it to the matching receiver as if it had been dropped
    /// there, then clears the stored entry.
    /// </summary>
    public void RestoreWearablesState() {
        if (storedWearables[0] != null) {
			storedWearables [0].gameObject.SetActive (true);
            LeftArmReceiver.GetComponent<CharacterReceiver>().OnDragEndedOverThis(storedWearables[0].GetComponent<Interactable>());
            storedWearables[0] = null;
        }
        if (storedWearables[1] != null) {
			storedWearables [1].gameObject.SetActive (true);
            RightArmReceiver.GetComponent<CharacterReceiver>().OnDragEndedOverThis(storedWearables[1].GetComponent<Interactable>());
            storedWearables[1] = null;
        }
        if (storedWearables[2] != null) {
			storedWearables [2].gameObject.SetActive (true);
            HeadReceiver.GetComponent<CharacterReceiver>().OnDragEndedOverThis(storedWearables[2].GetComponent<Interactable>());
            storedWearables[2] = null;
        }
        if (storedWearables[3] != null) {
			storedWearables [3].gameObject.SetActive (true);
            BodyReceiver.GetComponent<CharacterReceiver>().OnDragEndedOverThis(storedWearables[3].GetComponent<Interactable>());
            storedWearables[3] = null;
        }
    }

    /// <summary>
    /// Disables all four detectors regardless of slot contents; EnableInteractablesTouchDetectors,
    /// the counterpart, enables only the filled slots.
    /// </summary>
    public void DisableInteractablesTouchDetectors() {
        LeftHandTouchDetector.enabled = false;
        RightHandTouchDetector.enabled = false;
        HeadTouchDetector.enabled = false;
        BodyTouchDetector.enabled = false;
    }

	/// <summary>
	/// Plays a pickup voice for the six single kinds; any other value, such as a combined flag,
	/// plays nothing.
	/// </summary>
	public void PlayNormalSound(){
		switch(CharacterType){
		case CharacterType.Adult_Male: GameManager.instance.soundKit.PlayClip(SceneSound.instance.FatherPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		case CharacterType.Adult_Female: GameManager.instance.soundKit.PlayClip(SceneSound.instance.MotherPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		case CharacterType.Kid_Male: GameManager.instance.soundKit.PlayClip(SceneSound.instance.SonPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		case CharacterType.Kid_Female: GameManager.instance.soundKit.PlayClip(SceneSound.instance.DaughterPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		case CharacterType.Baby: GameManager.instance.soundKit.PlayClip(SceneSound.instance.BabyPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		case CharacterType.Dog: GameManager.instance.soundKit.PlayClip(SceneSound.instance.CatPickup, CalviLioKit.SoundKitChannel.VOICE_CHANNEL);
			break;
		default:break;
		}
	}

	public void EnableInteractablesTouchDetectors() {
        if (LeftHandInteractable != null) {
            LeftHandTouchDetector.enabled = true;
        }
        if (RightHandInteractable != null) {
            RightHandTouchDetector.enabled = true;
        }
        if (HeadInteractable != null) {
            HeadTouchDetector.enabled = true;
        }
        if (BodyInteractable != null) {
            BodyTouchDetector.enabled = true;
        }
    }

    /// <summary>
    /// Releases the character from its captor first. It then tells the room found by the old
    /// numbers that the character left and the current room that it joined. The new numbers are
    /// stored only afterwards, so the old-room lookup must run before the assignment.
    /// </summary>
    public void MoveToNewRoom(int newRoom, int newDepth) {
        if (characterCaptor != null) {
            characterCaptor.ReleaseCapturedCharacter();
        }
        SceneController.instance.GetRoom(ActualRoomNumber,ActualDepthNumber).OnCharacterLeft(this);
        SceneController.instance.GetActualRoom().OnCharacterJoined(this);
		ActualRoomNumber = newRoom;
		ActualDepthNumber = newDepth;
	}

	/// <summary>
	/// withForce is passed through to each worn item's ReleaseFromWearing; this method does not
	/// clear the slots itself.
	/// </summary>
	public void ReleaseWearables(bool withForce=false){
		if (LeftHandInteractable != null) {
			LeftHandInteractable.ReleaseFromWearing (withForce);
		}
        if (RightHandInteractable != null){
        	RightHandInteractable.ReleaseFromWearing(withForce);
        }
        if (HeadInteractable != null){
        	HeadInteractable.ReleaseFromWearing(withForce);
        }
        if (BodyInteractable != null) {
			BodyInteractable.ReleaseFromWearing (withForce);
		}
	}
    
    /// <summary>
    /// Empties the slot and disables its detector; a head release also refreshes the hair now that
    /// the hat is gone.
    /// </summary>
    public void OnReleasedWearable(CharacterBodyPart bodyPart) {
		switch (bodyPart) {
		case CharacterBodyPart.LeftArm:
			LeftHandInteractable = null;
			LeftHandTouchDetector.enabled = false;
			break;
		case CharacterBodyPart.RightArm:
			RightHandInteractable = null;
			RightHandTouchDetector.enabled = false;
			break;
		case CharacterBodyPart.Head:
			HeadInteractable = null;
			HeadTouchDetector.enabled = false;
            characterLook.UpdateHairWithHat();
            break;
		case CharacterBodyPart.WholeBody:
			BodyInteractable = null;
			BodyTouchDetector.enabled = false;
			break;
		case CharacterBodyPart.None:
			break;
		}
	}

    /// <summary>
    /// Does nothing unless the interactable has a wearable. An item already in the target slot is
    /// released with force and replaced. For a bodyPart without a case, parent stays null and
    /// OnWearing is still called with it.
    /// </summary>
    public void OnDragInteractable(Interactable interactable, CharacterBodyPart bodyPart) {
        Transform parent = null;
        if (interactable.wearable != null) {
            switch (bodyPart) {
                case CharacterBodyPart.LeftArm:
                    if (LeftHandInteractable != null)
                    {
                        LeftHandInteractable.ReleaseFromWearing(true);
                        LeftHandInteractable = null;
                    }
                    parent = LeftHandPivot;
                    LeftHandInteractable = interactable.wearable;
                    LeftHandTouchDetector.enabled = true;
                    break;
                case CharacterBodyPart.RightArm:
					// When the character is using both hands, putting something in the right hand
					// also drops the left-hand item.
					if(isUsingBothHands && LeftHandInteractable != null){
						LeftHandInteractable.ReleaseFromWearing (true);
						LeftHandInteractable = null;
					}
                    if (RightHandInteractable != null)
                    {
                        RightHandInteractable.ReleaseFromWearing(true);
                        RightHandInteractable = null;
                    }
                    parent = RightHandPivot;
                    RightHandInteractable = interactable.wearable;
                    RightHandTouchDetector.enabled = true;
                    break;
                case CharacterBodyPart.Head:
                    if (HeadInteractable != null)
                    {
                        HeadInteractable.ReleaseFromWearing(true);
                        HeadInteractable = null;
                    }
                    parent = HeadPivot;
                    HeadInteractable = interactable.wearable;
                    HeadTouchDetector.enabled = true;
                    characterLook.UpdateHairWithHat();
                    break;
                case CharacterBodyPart.WholeBody:
                if (BodyInteractable != null)
                {
                    BodyInteractable.ReleaseFromWearing(true);
                    BodyInteractable = null;
                }
                // Babies carry body items on the head pivot rather than the body pivot.
                if (CharacterType == CharacterType.Baby) {
                    parent = HeadPivot;
                }
                else {
                    parent = BodyPivot;
                }
                BodyInteractable = interactable.wearable;
                BodyTouchDetector.enabled = true;
                break;
            }
            interactable.wearable.OnWearing(this, parent, bodyPart);
        }
    }

	/// <summary>
	/// Looks up CharacterLook and CharacterAnimationsBase on the same object; slot handling and
	/// captor code use them without null checks.
	/// </summary>
	void Awake () {
        characterLook = GetComponent<CharacterLook>();
        CharacterAnimation = GetComponent<CharacterAnimationsBase>();
    }

    /// <summary>
    /// All four detectors start disabled and are enabled as slots are filled.
    /// </summary>
    void Start() {

        LeftHandTouchDetector.enabled = false;
        RightHandTouchDetector.enabled = false;
        HeadTouchDetector.enabled = false;
        BodyTouchDetector.enabled = false;
    }
}

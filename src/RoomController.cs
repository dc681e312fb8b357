/*
 * Holds one room's state: the characters and audio sources it owns, its number and depth, and the
 * facade and doors that animate as the view moves in or out. OnChangeDepth with depth 1 raises the
 * facade and opens the doors; any other depth lowers and closes them. OnRoomEntered resets them,
 * activates the room and fades its audio in. OnRoomExited deactivates the room and fades the audio
 * out.
 */
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using CalviLioKit;
using DG.Tweening;

public class RoomController : MonoBehaviour {

	/// <summary>
	/// Maintained by OnCharacterJoined and OnCharacterLeft.
	/// </summary>
	[HideInInspector]
	public List<Character> RoomCharacters = new List<Character>();
	public List<AudioSource> RoomAudioSources = new List<AudioSource>();

	[Header("Room Information")]
	[Space(12)]
	public int RoomNumber;
	public int RoomDepth;
	public ILocationEntrance locationEntrance;
	private Vector3[] doorsOriginalPosition;

	[Header("Entrance Animation")]
	[Space(12)]
	public Transform facadeGroup;
	/// <summary>
	/// Sliding doors use this as a local x distance, and rotating doors use it as an angle in
	/// degrees.
	/// </summary>
	public float doorsRotation = 115;
	public Transform[] doors;
	public bool changeDoorsRotation;
	public bool changeDoorsMovement;
	public bool closeDoorsAfterEntered;
	
	public Transform interactablesGroup {
		get;
		private set;
	}

	#region MESSAGE OBSERVING METHODS

	public void OnChangeDepth (int newDepth) {
		if(newDepth == 1) {
			if(facadeGroup != null) {
				facadeGroup.DOLocalMoveY(4.7f,0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
			}
			// The sliding branch indexes doors[0] and doors[1], so it expects at least two doors.
			if(changeDoorsMovement) {
				doors[0].DOLocalMoveX(-doorsRotation,0.5f).SetEase(Ease.InOutQuad);
				doors[1].DOLocalMoveX(doorsRotation,0.5f).SetEase(Ease.InOutQuad);
				
			} else if(doors.Length > 1) {
				doors[0].DOLocalRotate(new Vector3(0,-doorsRotation,0),0.5f).SetEase(Ease.InOutQuad);
				doors[1].DOLocalRotate(new Vector3(0,doorsRotation,0),0.5f).SetEase(Ease.InOutQuad);
				if(closeDoorsAfterEntered) {
					doors[0].DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).SetDelay(1);
					doors[1].DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).SetDelay(1);
				}
			} else if(doors.Length == 1) {
				
				doors[0].DOLocalRotate(new Vector3(0,115,0),0.5f).SetEase(Ease.InOutQuad);
			}
		} else {
			if(facadeGroup != null) {
				// Placing the facade at the raised pose first makes the drop play from a known
				// height, whatever its previous position.
				facadeGroup.localPosition = new Vector3(0,4.7f,7.5f);
				facadeGroup.DOLocalMoveY(0,0.5f).SetEase(Ease.InOutQuad);
			}
			if(changeDoorsMovement) {
				doors[0].DOLocalMoveX(-1.6f,0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
				doors[1].DOLocalMoveX(1.6f,0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
				
			} else if(doors.Length > 1) {
				doors[0].DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
				doors[1].DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
			} else if(doors.Length == 1) {
				// Like the facade, the single door is snapped open and then swings shut after the
				// 0.5 second delay.
				doors[0].localRotation = Quaternion.Euler(new Vector3(0,115,0));
				doors[0].DOLocalRotate(new Vector3(0,0,0),0.5f).SetEase(Ease.InOutQuad).SetDelay(0.5f);
			}
		}
	}

	public void OnRoomEntered () {
		gameObject.SetActive(true);
		if(facadeGroup != null) {
			facadeGroup.localPosition = new Vector3(0,0,7.5f);
		}
		if(doors.Length > 1) {
			doors[0].localRotation = Quaternion.identity;
			doors[1].localRotation = Quaternion.identity;
		} else if(doors.Length == 1) {
			doors[0].localRotation = Quaternion.identity;
		}
		// Restores the slid doors to the local positions captured in Awake.
		if(changeDoorsMovement && doorsOriginalPosition != null) {
			doors[0].localPosition = doorsOriginalPosition[0];
			doors[1].localPosition = doorsOriginalPosition[1];
		}
		foreach (AudioSource roomAudioSource in RoomAudioSources) {
			roomAudioSource.DOFade(1,0.5f);
		}
	}

	public void OnRoomExited () {
		// Deactivating the room also disables its children, including characters parented to it by
		// OnCharacterJoined.
		gameObject.SetActive(false);
		foreach (AudioSource roomAudioSource in RoomAudioSources) {
			roomAudioSource.DOFade(0,0.5f);
		}
	}

	#endregion

	public void AddAudioSource (AudioSource source) {
		RoomAudioSources.Add(source);
	}

	public void RemoveAudioSource (AudioSource source) {
		RoomAudioSources.Remove(source);
	}

	#region CHARACTERS' ENTER/LEAVE METHODS

	/// <summary>
	/// This method should be called everytime a character enters the room
	/// </summary>
	public void OnCharacterJoined (Character character) {
		// Parenting the character to the room means it is activated and deactivated along with the
		// room.
		character.transform.SetParent(transform);
		character.ActualRoomNumber = RoomNumber;
		character.ActualDepthNumber = RoomDepth;
		RoomCharacters.Add(character);
	}
	
	/// <summary>
	/// This method should be called everytime a character leaves the room
	/// </summary>
	public void OnCharacterLeft (Character character) {
		// The character's parent and room numbers are left unchanged; the next room's
		// OnCharacterJoined overwrites them.
		RoomCharacters.Remove(character);
	}

	#endregion

	#region MONOBEHAVIOUR METHODS
	
	void Awake () {
		// Transform.Find with a plain name searches direct children only, so this is null if no
		// child is named Interactables.
		interactablesGroup = transform.Find("Interactables");
		if(doors.Length == 2) {
			doorsOriginalPosition = new Vector3[2];
			doorsOriginalPosition[0] = doors[0].localPosition;
			doorsOriginalPosition[1] = doors[1].localPosition;
		} else if(doors.Length == 1) {
			doorsOriginalPosition = new Vector3[1];
			doorsOriginalPosition[0] = doors[0].localPosition;
		}
	}
	
	#endregion
}

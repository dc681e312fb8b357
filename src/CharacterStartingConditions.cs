using UnityEngine;

/// <summary>
/// Where a character starts: the room it joins and, optionally, the seat that holds it. Introduction
/// sets both in its Awake for the adults and kids.
/// </summary>
public class CharacterStartingConditions : MonoBehaviour {

	public RoomController startingRoom;
	public CaptureCharacter startingCaptor;

	/// <summary>
	/// The captor takes the character as a drop on it would. A character with no starting room
	/// waits in the dock: it is loaded active, so that it has had its Awake when its dock button
	/// copies its look, and hides here.
	/// </summary>
	void Start() {
		if (startingRoom != null) {
			startingRoom.OnCharacterJoined(GetComponent<Character>());
		} else {
			gameObject.SetActive(false);
		}
		if (startingCaptor != null) {
			startingCaptor.OnDragEndedOverThis(GetComponent<Interactable>());
		}
	}
}

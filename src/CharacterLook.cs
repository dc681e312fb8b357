using UnityEngine;

/// <summary>
/// The visible look of a character, or of a dock button that mirrors one: the hair, hidden under a
/// hat, and the head where a button shows its character's hat.
/// </summary>
public class CharacterLook : MonoBehaviour {

	public GameObject hair;
	/// <summary>
	/// Hat pivot of this look. A dock button puts the pooled copy of its character's hat here.
	/// </summary>
	public Transform head;

	/// <summary>
	/// Null on a dock button's look. Looked up on use: a character waiting in the dock has never
	/// been active, so it has had no Awake.
	/// </summary>
	private Character character {
		get { return GetComponent<Character>(); }
	}
	/// <summary>
	/// The pooled hat this look shows, and its pose in the pool to put it back there.
	/// </summary>
	private ButtonHat shownHat;
	private Vector3 shownHatPoolPosition;
	private Quaternion shownHatPoolRotation;

	/// <summary>
	/// The hair shows only while the character has no hat (worn, or kept while it is in the dock).
	/// </summary>
	public void UpdateHairWithHat() {
		SetHairVisible(character.GetHat() == null);
	}

	/// <summary>
	/// Shows the other look's character hat on this look's head, using the copy from
	/// SceneController's ButtonHatsPool. A hat shown before goes back to its place in the pool.
	/// </summary>
	public void CopyLook(CharacterLook other) {
		InteractableWearable otherHat = other.character.GetHat();
		ButtonHat hat = null;
		if (otherHat != null) {
			hat = SceneController.instance.buttonHatsPool.GetHat(otherHat);
		}

		if (shownHat != null && shownHat != hat) {
			// Another button may have taken the hat since; then it is not this look's to return.
			if (shownHat.transform.parent == head) {
				shownHat.transform.SetParent(shownHat.originalParent);
				shownHat.transform.localPosition = shownHatPoolPosition;
				shownHat.transform.localRotation = shownHatPoolRotation;
			}
			shownHat = null;
		}

		if (hat != null && hat != shownHat) {
			shownHatPoolPosition = hat.transform.localPosition;
			shownHatPoolRotation = hat.transform.localRotation;
			hat.transform.SetParent(head);
			hat.transform.localPosition = Vector3.zero;
			hat.transform.localRotation = Quaternion.identity;
			shownHat = hat;
		}

		SetHairVisible(shownHat == null);
	}

	void SetHairVisible(bool visible) {
		if (hair != null) {
			hair.SetActive(visible);
		}
	}
}

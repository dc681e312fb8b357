using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a character's pose, eyes and mouth by switching their views on and off. A pose, eye or
/// mouth view that a character lacks is left unset.
/// </summary>
public class CharacterAnimationsBase : MonoBehaviour {

	[Header("Poses")]
	public GameObject idleView;
	public GameObject walkView;
	public GameObject sitDownView;
	[Header("Face")]
	public GameObject eyesNormal;
	public GameObject eyesSmile;
	public GameObject eyesSurprise;
	public GameObject mouth;
	public GameObject thankYou;

	/// <summary>
	/// Cleared by a seat while it holds the character and set again on release. ShowAnimation does
	/// not check it, because the seat shows its own pose right after clearing it.
	/// </summary>
	public bool AllowPoseChange { get; set; } = true;

	private GameObject shownEyes;
	private int thankYouCount;

	public void ShowAnimation(CharacterAnimation animation) {
		SetVisible(idleView, animation == CharacterAnimation.IDLE);
		SetVisible(walkView, animation == CharacterAnimation.WALK);
		SetVisible(sitDownView, animation == CharacterAnimation.SIT_DOWN);
	}

	public void ShowEyesNormal() {
		ShowEyes(eyesNormal);
	}

	public void ShowEyesSmile() {
		ShowEyes(eyesSmile);
	}

	public void ShowEyesSurprise() {
		ShowEyes(eyesSurprise);
	}

	public void SetMouthVisible(bool visible) {
		SetVisible(mouth, visible);
	}

	/// <summary>
	/// Shows the thank-you and smiling eyes for 2 s, then the eyes shown before (normal if none was
	/// chosen yet).
	/// </summary>
	public void ShowThankYou() {
		GameObject eyesBefore = shownEyes != null ? shownEyes : eyesNormal;
		SetVisible(thankYou, true);
		ShowEyes(eyesSmile);
		thankYouCount++;
		StartCoroutine(EndThankYou(thankYouCount, eyesBefore));
	}

	IEnumerator EndThankYou(int count, GameObject eyesBefore) {
		yield return new WaitForSeconds(2f);
		// A newer thank-you started meanwhile ends itself.
		if (count == thankYouCount) {
			SetVisible(thankYou, false);
			ShowEyes(eyesBefore);
		}
	}

	void ShowEyes(GameObject eyes) {
		SetVisible(eyesNormal, eyes == eyesNormal);
		SetVisible(eyesSmile, eyes == eyesSmile);
		SetVisible(eyesSurprise, eyes == eyesSurprise);
		shownEyes = eyes;
	}

	static void SetVisible(GameObject view, bool visible) {
		if (view != null) {
			view.SetActive(visible);
		}
	}
}

using UnityEngine;
using DG.Tweening;

/// <summary>
/// A pedestrian that walks once across the street during the title, then hides.
/// </summary>
public class PedestrianIntro : MonoBehaviour {

	public float startPositionX = -10f;
	public float endPositionX = 10f;
	public float walkDuration = 8f;

	public void StartAnimation() {
		gameObject.SetActive(true);
		Vector3 localPosition = transform.localPosition;
		localPosition.x = startPositionX;
		transform.localPosition = localPosition;
		transform.DOLocalMoveX(endPositionX, walkDuration).SetEase(Ease.Linear).OnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}

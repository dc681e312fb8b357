/*
 * Animates the title screen. Show first hides every element through ResetAll, then brings them in
 * with staggered scale and fade tweens. The bag and play pieces appear by 0.2 s, the stories
 * element at 0.5 s and the play image at 0.8 s. Update runs alongside these tweens. It makes the
 * bags and the daily element bob, rocks the stories element and pulses the play button. Update
 * sets only positions, rotation and the play button's scale, so it doesn't conflict with the scale
 * tweens on the other elements.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameTitleController : MonoBehaviour 
{

	public RectTransform Bag1Transform;
	public RectTransform Bag1BGTransform;
	public RectTransform Bag2Transform;
	public RectTransform Bag2BGTransform;
	public RectTransform DailyTransform;
	public RectTransform ShoppingTransform;
	public RectTransform ShoppingBGTransform;
	public RectTransform StoriesTransform;
	public Image StoriesImage;
	public RectTransform ButtonPlayTransform;
	public Image ButtonPlayImage;

	Tween timerAnimation;

	public void Show()
	{ 

		ResetAll();

		gameObject.SetActive(true);

		DailyTransform.DOScale(new Vector3(1,1,1), 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack);
		ShoppingTransform.DOScale(new Vector3(1,1,1), 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack);
		ShoppingBGTransform.DOScale(new Vector3(1,1,1), 0.5f).SetDelay(0.1f).SetEase(Ease.OutBack);
		Bag1BGTransform.DOScale(new Vector3(1,1,1), 0.4f).SetDelay(0.15f).SetEase(Ease.OutBack);
		// The second bag and its background settle at 0.76 scale rather than 1.
		Bag2BGTransform.DOScale(new Vector3(0.76f,0.76f,0.76f), 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack);
		
		Bag1Transform.DOScale(new Vector3(1,1,1), 0.4f).SetDelay(0.15f).SetEase(Ease.OutBack);
		Bag2Transform.DOScale(new Vector3(0.76f,0.76f,0.76f), 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack);

		StoriesTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetDelay(0.5f).SetEase(Ease.OutQuad);
		// One jump of height 20 over 0.4 s to local (0, -90), running at the same time as the
		// scale and fade that also start at 0.5 s.
		StoriesTransform.DOLocalJump(new Vector3(0,-90,0), 20, 1, 0.4f).SetDelay(0.5f).SetEase(Ease.OutQuad);
		StoriesImage.DOFade(1, 0.3f).SetDelay(0.5f).SetEase(Ease.OutQuad);
		
		ButtonPlayImage.DOFade(1, 0.5f).SetDelay(0.8f).SetEase(Ease.OutQuad);
	}
	
	void ResetAll()
	{
		Bag1BGTransform.localScale = Vector3.zero;
		Bag2BGTransform.localScale = Vector3.zero;
		Bag1Transform.localScale = Vector3.zero;
		Bag2Transform.localScale = Vector3.zero;
		DailyTransform.localScale = Vector3.zero;
		ShoppingTransform.localScale = Vector3.zero;
		ShoppingBGTransform.localScale = Vector3.zero;

		// The color copied from the stories image is also given to the play button image. The play
		// button therefore takes on the stories RGB with alpha 0, and its fade to 1 later brings
		// back that RGB.
		Color hiddenColor = StoriesImage.color;
		hiddenColor.a = 0;

		StoriesImage.color = hiddenColor;
		// Starts at 0.8 rather than zero, so the stories element grows only slightly while it
		// fades in.
		StoriesTransform.localScale = new Vector3(0.8f,0.8f,0.8f);
		ButtonPlayImage.color = hiddenColor;
	}
	
	void Update ()
	{	
		float coordY = 135f + (6 * Mathf.Cos(2f * Time.time));
		Bag1Transform.transform.localPosition = new Vector3(-50, coordY, 0);
		// Each background copies its bag's position every frame so the two stay aligned while the
		// bag bobs. Bag 1 moves between y 129 and 141.
		Bag1BGTransform.transform.localPosition = Bag1Transform.transform.localPosition;
		
		// Bag 2 moves between y 164 and 176 at a slightly different rate, so the two bags stay out
		// of step.
		float coordY2 = 170 + (6 * Mathf.Sin(2.2f * Time.time));
		Bag2Transform.transform.localPosition = new Vector3(135, coordY2, 0);
		Bag2BGTransform.transform.localPosition = Bag2Transform.transform.localPosition;
		
		// The stories element rocks between -2 and +2 degrees.
		float coordR = (2f * Mathf.Sin(3 * Time.time));
		StoriesTransform.transform.localRotation = Quaternion.Euler(new Vector3(0,0,coordR));
		
		float coordY3 = 220 + (6 * Mathf.Cos(1.5f * Time.time));
		// The daily element's position is overwritten every frame, with x fixed at 0 and y between
		// 214 and 226.
		DailyTransform.transform.localPosition = new Vector3(0, coordY3, 0);

		float scaleX = 1f + (0.02f * Mathf.Cos(8 * Time.time));
		// scaleX and scaleY move oppositely between 0.98 and 1.02, so the play button pulses without
		// changing area much.
		float scaleY = 1f - (0.02f * Mathf.Cos(8 * Time.time));

		ButtonPlayTransform.transform.localScale = new Vector3(scaleX, scaleY, 1);
	}
}

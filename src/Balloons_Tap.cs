/*
 * Spins and squashes a balloon view when it is tapped, and sways it gently the rest of the time.
 * Update and the tap animation share isBusy, so they never write the rotation at the same time.
 * When the spin finishes, timing is reset so the sway restarts from a zero angle.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;
using DG.Tweening;

public class Balloons_Tap : MonoBehaviour
{
    public GameObject touchDetector;
    public Transform View;

    private bool isBusy;
    private float timing;

    public void OnTap(object obj, EventArgs ev)
    {
        if (isBusy) return;

        isBusy = true;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.onTapBallonsAndSign, CalviLioKit.SoundKitChannel.SFX_CHANNEL);

        View.transform.localScale = new Vector3(1.2f, 0.8f, 1.2f);
        View.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic);
        // FastBeyond360 makes the -720 target two full turns, rather than an angle equivalent to
        // zero.
        View.DOLocalRotate(new Vector3(0, -720, 0), 1f, RotateMode.FastBeyond360)
            .SetEase(Ease.OutQuint)
            .OnComplete(() => { timing = 0; isBusy = false; });

        Gesture gesture = obj as Gesture;
        EffectsController.instance.ShowTapParticles(gesture.ScreenPosition);
    }

    // Use this for initialization
    void Start () {
        touchDetector.GetComponent<TapGesture>().Tapped += OnTap;    
    }
	
	// Update is called once per frame
	void Update () {
        if (!isBusy)
        {
            timing = timing + Time.deltaTime;
            // The sway angle is 10 * sin(timing) degrees, so it ranges over plus or minus 10, with
            // a period of about 6.28 seconds.
            float s = Mathf.Sin(timing);
            View.localRotation = Quaternion.Euler(new Vector3(0, s * 10, 0));
        }
    }
}

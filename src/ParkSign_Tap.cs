/*
 * Spins a sign two full turns when it is tapped, with an easing that slows toward the end, and
 * plays a sound with tap particles. isBusy ignores further taps until the spin finishes.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;
using DG.Tweening;

public class ParkSign_Tap : MonoBehaviour
{
    public GameObject touchDetector;
    public Transform signView;

    private bool isBusy;

    public void OnTap(object obj, EventArgs ev)
    {
        if (isBusy) return;

        isBusy = true;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.onTapBallonsAndSign, CalviLioKit.SoundKitChannel.SFX_CHANNEL);

        // FastBeyond360 keeps -720 as two turns, rather than an angle equivalent to zero.
        signView.DOLocalRotate(new Vector3(0, -720, 0), 1f, RotateMode.FastBeyond360)
            .SetEase(Ease.OutQuint)
            .OnComplete(() => { isBusy = false; });

        Gesture gesture = obj as Gesture;
        EffectsController.instance.ShowTapParticles(gesture.ScreenPosition);
    }

    // Use this for initialization
    void Start()
    {
        touchDetector.GetComponent<TapGesture>().Tapped += OnTap;
    }
}

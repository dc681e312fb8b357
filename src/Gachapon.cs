/*
 * Dispenses capsules from a gachapon machine when it is tapped. The capsules are inactive children
 * of gachaponBallsGroup. Each tap takes the last one, moves it to the current room's interactables
 * group so the count drops, and launches it with a slightly random force, while hiding the
 * matching entry in balls. The machine squashes and springs back, and isBusy blocks further taps
 * until that tween ends. Once no children remain, taps do nothing.
 */
using UnityEngine;
using System;
using DG.Tweening;
using TouchScript.Gestures;

public class Gachapon : MonoBehaviour
{
    public Transform gachaponView;
    public Transform gachaponBallsGroup;
    public GameObject[] balls;

    private TapGesture tapGesture;
    private bool isBusy;

    private Vector3 ballForce = new Vector3(-100, 150, -100);

    private void OnTap(object obj, EventArgs ev)
    {
        if (isBusy) return;
        
        if (gachaponBallsGroup.childCount > 0)
        {
            isBusy = true;

            Gesture gesture = obj as Gesture;

            GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, CalviLioKit.SoundKitChannel.SFX_CHANNEL);
            EffectsController.instance.ShowTapParticles(gesture.ScreenPosition);

            // balls is indexed by the remaining count minus one, so with 3 capsules left balls[2]
            // is hidden. The array needs at least as many entries as there are starting capsules.
            balls[gachaponBallsGroup.childCount - 1].SetActive(false);

            gachaponView.localScale = new Vector3(1.2f, 0.8f, 1.2f);
            gachaponView.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic).OnComplete(() => { isBusy = false; });

            Interactable ball = gachaponBallsGroup.GetChild(gachaponBallsGroup.childCount - 1).GetComponent<Interactable>();
            ball.transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);
            ball.transform.localScale = Vector3.one;
            // Clears any velocity so that only the force added below moves the capsule.
            ball.rigidbody.velocity = Vector3.zero;
            ball.gameObject.SetActive(true);

            // Each axis is jittered by up to plus or minus 10; for example, (-100, 150, -100) may
            // become (-93, 141, -108).
            Vector3 newBallForce = ballForce + new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f));
            ball.rigidbody.AddForce(newBallForce);
        }
    }

    void Start()
    {
        for (int i = 0; i < gachaponBallsGroup.childCount; i++)
        {
            gachaponBallsGroup.GetChild(i).gameObject.SetActive(false);
        }

        tapGesture = GetComponentInChildren<TapGesture>();
        tapGesture.Tapped += OnTap;
    }
}

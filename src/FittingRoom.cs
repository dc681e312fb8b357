/*
 * Runs a fitting room whose curtain opens or closes on each tap on its TapDetector child. The
 * capture callbacks record whether a character is inside. After each tap, the box collider that
 * detects characters is enabled only while the curtain is open. The TouchDetector's 2D collider is
 * enabled only when the curtain is open and a character is inside. Any running curtain tween is
 * killed before a new one starts, so quick taps do not fight over the scale. The other interface
 * callbacks do nothing, and OnOtherInteractableCaptured returns false.
 */
using UnityEngine;
using DG.Tweening;
using System;
using TouchScript.Gestures;

public class FittingRoom : MonoBehaviour, ICaptureCharacterEvents {

    public Transform curtain;

    /// <summary>
    /// False by default, but Start sets it to true, so the first tap closes the curtain.
    /// </summary>
    private bool isCurtainOpen;
    private bool isCharacterInside;
    private Tweener curtainTweener;
    private Character characterInFittingRoom;

    private BoxCollider characterDetector;
    private BoxCollider2D touchDetector;
    private TapGesture tapGesture;

    void Awake()
    {
        characterDetector = GetComponent<BoxCollider>();
        touchDetector = transform.Find("TouchDetector").GetComponent<BoxCollider2D>();
        tapGesture = transform.Find("TapDetector").GetComponent<TapGesture>();
    }

    public bool OnOtherInteractableCaptured(Interactable interactable)
    {
        //do nothing
        return false;
    }

    public void OnDragWithoutCapturedCharacter(Interactable interactable)
    {
        //do nothing
        return;
    }

    public void OnTouchDetectorTap(Interactable interactable)
    {
        //do nothing
        return;
    }

    public void OnDragCharacterExit(Interactable interactable)
    {
        return;
    }

    public void OnDragCharacterOver(Interactable interactable)
    {
        return;
    }

    public void OnCharacterCaptured(Interactable interactable)
    {
        characterInFittingRoom = interactable.character;
        isCharacterInside = true;
    }

    public void OnCharacterReleased(Interactable interactable)
    {
        isCharacterInside = false;
        characterInFittingRoom = null;
    }

    private void OnCurtainTap(object obj, EventArgs ev)
    {
        if (!isCurtainOpen)
        {
            OpenCurtains();
        }
        else
        {
            CloseCurtains();
        }

        // The colliders are updated only here. A character captured or released while the curtain
        // does not move leaves touchDetector as it was until the next tap.
        characterDetector.enabled = isCurtainOpen;
        touchDetector.enabled = isCurtainOpen && isCharacterInside;
    }

    private void CloseCurtains()
    {
        if (curtainTweener != null)
        {
            curtainTweener.Kill();
        }
        isCurtainOpen = false;
        // X scale 1 is the closed curtain; opening shrinks it to 0.2.
        curtainTweener = curtain.DOScaleX(1f, 0.4f).SetEase(Ease.OutBack);

        // When closed, the tap area moves from x 0.39 to -0.39 and is stretched four times wider.
        // OpenCurtains restores it.
        tapGesture.gameObject.transform.localPosition = new Vector3(-0.39f, 0.88f, -0.15f);
        tapGesture.gameObject.transform.localScale = new Vector3(4f, 1f, 1f);

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.openCloseCurtain);
    }

    private void OpenCurtains()
    {
        if (curtainTweener != null)
        {
            curtainTweener.Kill();
        }
        isCurtainOpen = true;
        curtainTweener = curtain.DOScaleX(0.2f, 0.4f).SetEase(Ease.OutBack);

        tapGesture.gameObject.transform.localPosition = new Vector3(0.39f, 0.88f, -0.15f);
        tapGesture.gameObject.transform.localScale = Vector3.one;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.openCloseCurtain);
    }

    // Use this for initialization
    void Start () {
        //by default curtains must be open
        isCurtainOpen = true;

        tapGesture.Tapped += OnCurtainTap;
    }
}

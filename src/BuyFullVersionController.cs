/*
 * Loops a colour-and-scale pulse on a particle image while the object is enabled, and runs the
 * full-version purchase UI. The scale tween's completion calls EmitParticle again, which first
 * kills the old tweens and resets the scale, so the cycle repeats until OnDisable kills it. A
 * purchase is sent only from the parental gate's callback, and the background show/hide pair
 * pauses and resumes the game around a fade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TouchScript.Gestures;
using CalviLioKit;

public class BuyFullVersionController : MonoBehaviour {

    public Image Background;
    public Image ParticleImage;
    public RectTransform ParticleTransform;

    public Color Color1 = Color.yellow;
    public Color Color2 = Color.green;
    public Color Color3 = Color.cyan;
    public Color Color4 = Color.magenta;
    public Color Color5 = Color.red;

    Tweener fadeTweener;
    Tweener color1Tweener;
    Tweener color2Tweener;
    Tweener color3Tweener;
    Tweener color4Tweener;
    Tweener color5Tweener;
    Tweener scaleTweener;

    void OnEnable()
    {
        EmitParticle();
    }

    void OnDisable()
    {
        ResetTweener();
    }

    void EmitParticle()
    {
        ResetTweener();

        // Zero duration sets Color1 at once; the later 0.4 s tweens overlap, and the last ends at
        // 1.4 s, before the 1.5 s scale tween completes and restarts the cycle.
        color1Tweener = ParticleImage.DOColor(Color1, 0);
        color2Tweener = ParticleImage.DOColor(Color2, 0.4f).SetDelay(0.4f);
        color3Tweener = ParticleImage.DOColor(Color3, 0.4f).SetDelay(0.6f);
        color4Tweener = ParticleImage.DOColor(Color4, 0.4f).SetDelay(0.8f);
        color5Tweener = ParticleImage.DOColor(Color5, 0.4f).SetDelay(1);

        scaleTweener = ParticleTransform.DOScale(new Vector3(1.35f, 1.5f, 1), 1.5f).SetEase(Ease.OutQuint).OnComplete(EmitParticle);
    }

    void ResetTweener()
    {
        if (color1Tweener != null)
            color1Tweener.Kill();
        if (color2Tweener != null)
            color2Tweener.Kill();
        if (color3Tweener != null)
            color3Tweener.Kill();
        if (color4Tweener != null)
            color4Tweener.Kill();
        if (color5Tweener != null)
            color5Tweener.Kill();
        if (scaleTweener != null)
            scaleTweener.Kill();

        // Every cycle and every re-enable starts from this squashed scale.
        ParticleTransform.localScale = new Vector3(1, 0.74f, 1);
    }

    public void OnBuyFullVersionTap()
    {
        UIController.instance.parentalGate.Show(
            "Full Version",
            () =>
            {
                GameManager.instance.storeKit.BuyProductID(GameManager.instance.appDefinition.inAppId);
            }
        );
    }

    public void ShowBuyFullVersionBackground()
    {
        if (fadeTweener != null)
            fadeTweener.Kill();

        GameManager.instance.SetGameState(GameState.Paused);
        Background.gameObject.SetActive(true);
        // Killing the previous fade first stops a pending hide from deactivating the background
        // after this show; alpha reaches 0.5 at 1.3 s (0.8 s delay plus 0.5 s).
        fadeTweener = Background.DOFade(0.5f, 0.5f).SetDelay(0.8f).SetEase(Ease.InOutQuint);
    }

    public void HideBuyFullVersionBackground()
    {
        if (fadeTweener != null)
            fadeTweener.Kill();

        GameManager.instance.SetGameState(GameState.Playing);
        fadeTweener = Background.DOFade(0, 0.2f).SetEase(Ease.OutQuint).OnComplete(()=>
        {
            Background.gameObject.SetActive(false);
        });
    }
}

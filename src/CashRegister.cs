/*
 * Runs a cash register whose drawer slides in local Z. Taps on a child touch detector toggle the
 * drawer, and register money dropped on it opens the drawer. While a character is captured here
 * the detector is disabled, and the character is kept so it can thank the player when money
 * arrives. Accepted money is frozen, jumps into the drawer while shrinking to zero, and is then
 * hidden, rescaled and reset before the drawer closes. OpenDrawer and CloseDrawer set isDrawerOpen
 * before they tween, so a tap always flips the last requested state.
 */
using DG.Tweening;
using CalviLioKit;
using UnityEngine;

public class CashRegister : MonoBehaviour, ICaptureCharacterEvents
{
    public Transform cashRegisterDrawer;
    public CashRegisterDrawer cashRegisterDrawerTouchDetector;

    private Character characterInCashRegister;
    private bool isDrawerOpen;
    /// <summary>
    /// Drawer local Z is -0.5 when open and -0.05 when closed.
    /// </summary>
    private float drawerPositionOpenInZ = -0.5f;
    private float drawerPositionClosedInZ = -0.05f;

    void ICaptureCharacterEvents.OnDragCharacterOver(Interactable interactable) { }

    void ICaptureCharacterEvents.OnDragCharacterExit(Interactable interactable) { }

    void ICaptureCharacterEvents.OnDragWithoutCapturedCharacter(Interactable interactable) { }

    void ICaptureCharacterEvents.OnCharacterCaptured(Interactable interactable)
    {
        characterInCashRegister = interactable.character;
        cashRegisterDrawerTouchDetector.DisableTouchDetector();
    }

    void ICaptureCharacterEvents.OnCharacterReleased(Interactable interactable)
    {
        characterInCashRegister = null;
        cashRegisterDrawerTouchDetector.EnableTouchDetector();
    }

    public void OnTouchDetectorTap(Interactable interactable)
    {
        if (isDrawerOpen)
        {
            CloseDrawer();
        }
        else
        {
            OpenDrawer();
        }

        EffectsController.instance.ShowTapParticles(Camera.main.WorldToScreenPoint(cashRegisterDrawer.position));
    }

    /// <summary>
    /// Only interactables typed as register money that also carry an ATM_Money component are taken.
    /// The method returns true to report the capture as handled and false to decline it.
    /// </summary>
    bool ICaptureCharacterEvents.OnOtherInteractableCaptured(Interactable interactable)
    {
        if (interactable.InteractableType == InteractableType.CashRegisterMoney
            && interactable.GetComponent<ATM_Money>() != null)
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
            OpenDrawer();

            // Busy, kinematic and without gravity, so physics doesn't fight the jump and scale
            // tweens.
            interactable.SetBusy(true);
            interactable.rigidbody.useGravity = false;
            interactable.rigidbody.isKinematic = true;

            interactable.transform.DOJump(cashRegisterDrawer.transform.position, 1f, 1, 0.4f);
            interactable.transform.DOScale(Vector3.zero, 0.4f)
                .OnComplete(() => {
                    interactable.gameObject.SetActive(false);
                    // Scale is restored after hiding, so the object is full size the next time it
                    // is activated.
                    interactable.transform.localScale = Vector3.one;
                    interactable.GetComponent<ATM_Money>().Reset();
                    CloseDrawer();
                }
            );

            // With no character captured, the money is still accepted, but no one says thanks.
            if (characterInCashRegister != null)
            {
                characterInCashRegister.CharacterAnimation.ShowThankYou();
            }


            EffectsController.instance.ShowTapParticles(Camera.main.WorldToScreenPoint(cashRegisterDrawer.position));
            return true;
        }
        return false;
    }

    void OpenDrawer()
    {
        isDrawerOpen = true;
        cashRegisterDrawer.DOLocalMoveZ(drawerPositionOpenInZ, 0.3f).SetEase(Ease.OutBack);
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.openCashRegister);
    }

    /// <summary>
    /// isStart skips the close sound, so the first close from Start is silent.
    /// </summary>
    void CloseDrawer(bool isStart = false)
    {
        isDrawerOpen = false;
        cashRegisterDrawer.DOLocalMoveZ(drawerPositionClosedInZ, 0.3f);
        if (!isStart)
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.closeCashRegister);
        }
    }

    void Start()
    {
        CloseDrawer(true);
    }
}

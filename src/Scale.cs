/*
 * Animates a scale when an item is stored on it or taken off. On storing, the hand turns from its
 * empty angle by 180 degrees times the item's weight, and the tray and item view sink together. On
 * release, the item's sink tween is killed, its view is reset, and the hand and tray return to
 * rest. Items without InteractableWeight count as weight 0.5.
 */
using UnityEngine;
using DG.Tweening;

public class Scale : MonoBehaviour, IReceiverStorableEvents {

    public Transform scaleHand;
    public Transform scaleTray;
    
    private Vector3 fullScaleRotation;
    private Vector3 emptyScaleRotation;

    private Tween interactableTween;

    void IReceiverStorableEvents.OnStoredInteractable(Interactable interactable)
    {
        float weight = 0.5f;
        if(interactable.GetComponent<InteractableWeight>() != null)
        {
            weight = interactable.GetComponent<InteractableWeight>().weight;
        }
        // Only the z angle changes. Weight 0.5 adds 90 degrees, taking -125 to -35, and weight 1
        // adds 180.
        fullScaleRotation = emptyScaleRotation + new Vector3(0, 0, 180 * weight);
        scaleHand.DOLocalRotate(fullScaleRotation, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);
        scaleTray.DOLocalMoveY(-0.07f, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);
        interactableTween = interactable.view.transform.DOLocalMoveY(-0.07f, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.onScale);
    }

    void IReceiverStorableEvents.OnReleasedInteractable(Interactable interactable)
    {
        if (interactableTween != null)
        {
            interactableTween.Kill();
            interactable.view.transform.localPosition = Vector3.zero;
        }

        scaleHand.DOLocalRotate(emptyScaleRotation, 0.9f).SetEase(Ease.OutBounce);
        scaleTray.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
    }

    private void Awake()
    {
        // Set in Awake so the hand rests at the empty angle before any store event arrives.
        emptyScaleRotation = new Vector3(-35, -180, -125);
        fullScaleRotation = emptyScaleRotation;
        scaleHand.localRotation = Quaternion.Euler(emptyScaleRotation);
        scaleTray.localPosition = new Vector3(0, 0, 0);
    }
}

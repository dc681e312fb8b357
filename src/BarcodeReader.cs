/*
 * Shows a random price when an item with InteractableWeight is dragged over the reader. Each newly
 * dragged-over item picks one entry of priceObjects different from the one shown before, shows tap
 * particles at the reader's screen point and plays a sound. The same item hovering again changes
 * nothing until a different item arrives. Exit does nothing, and a drop ending here returns false.
 */
using UnityEngine;

public class BarcodeReader : MonoBehaviour, IDragAndDropEvents
{
    public GameObject[] priceObjects;

    private Vector3 screenPosition;
    /// <summary>
    /// Never cleared, so dragging the same item away and back keeps the current price.
    /// </summary>
    private Interactable lastInteractable;
    private int shownPriceIndex = -1;

    void IDragAndDropEvents.OnDragExit(Interactable interactable)
    {
    }

    bool IDragAndDropEvents.OnDragEndedOverThis(Interactable interactable)
    {
        return false;
    }

    void IDragAndDropEvents.OnDraggingOver(Interactable interactable)
    {
        if (interactable.GetComponent<InteractableWeight>() != null)
        {
            if (lastInteractable != interactable)
            {
                lastInteractable = interactable;

                screenPosition = Camera.main.WorldToScreenPoint(transform.position);
                EffectsController.instance.ShowTapParticles(screenPosition);

                HidePrices();
                int newPriceIndex;

                do
                {
                    // Range with int arguments excludes the upper bound, so only indices 0 to 2
                    // are drawn. The loop redraws until the index differs from the last one; for
                    // example, a last index of 1 yields 0 or 2.
                    newPriceIndex = UnityEngine.Random.Range(0, 3);
                }
                while (newPriceIndex == shownPriceIndex);

                shownPriceIndex = newPriceIndex;

                priceObjects[shownPriceIndex].SetActive(true);

                GameManager.instance.soundKit.PlayClip(SceneSound.instance.barcodeReader);
            }
        }
    }

    private void HidePrices()
    {
        for (int i = 0; i < priceObjects.Length; i++)
        {
            priceObjects[i].SetActive(false);
        }
    }

    void Start()
    {
        HidePrices();
    }
}

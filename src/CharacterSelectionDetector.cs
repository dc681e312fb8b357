using UnityEngine;
using CalviLioKit;
using DG.Tweening;

//Checks if something touched the 3D character button and in that case, adds to the dock if it is a character
public class CharacterSelectionDetector : MonoBehaviour, IDragAndDropEvents {

    public CharacterSelectionDock dock;
    public CharacterSelectionButton button;
    /// <summary>
    /// The character is inserted at the button's index plus this offset. With List.Insert, 0 lands
    /// before the button and 1 after it.
    /// </summary>
    public int positionDelta;

    void IDragAndDropEvents.OnDraggingOver(Interactable interactable)
    {
    }

    void IDragAndDropEvents.OnDragExit(Interactable interactable)
    {
    }

    bool IDragAndDropEvents.OnDragEndedOverThis(Interactable interactable)
    {
        // Only characters dropped while the dock is open are taken. Other interactables, or a
        // closed dock, are ignored.
        if(interactable.character != null && dock.slider.dockOpened)
        {
            // The wearables are saved before the character is deactivated so they can be restored
            // when it is dragged out again.
            interactable.character.KeepWearablesState();
            //if the detector doesn't have a button associated, the character will be added at first position
            if(button != null)
            dock.AddCharacterToDock(interactable.character, button.positionInDock + positionDelta);
            else
            dock.AddCharacterToDock(interactable.character, 0);

            // The room is told the character left before its object is deactivated.
            SceneController.instance.GetActualRoom().OnCharacterLeft(interactable.character);
            interactable.gameObject.SetActive(false);

            GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);
        }

        // Always returns false, even when the character was taken.
        return false;
    }
}

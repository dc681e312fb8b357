using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using CalviLioKit;
using DG.Tweening;

//This class manages the behaviour of the characters window(dock)
public class CharacterSelectionDock : MonoBehaviour {

    /// <summary>
    /// Needs one Character for each button job. OnTouchStarted uses the first match.
    /// </summary>
    public Character[] characters;
    //Necesary array to change correctly the detectors
    public CharacterSelectionButton[] characterSelectionButtons;
    public DockSlider slider;
    public BoxCollider characterDetector;
    public Transform charactersGroup;
    public Transform dockButton;
    public Transform bottomRightAnchor;
    public Transform bottomAnchor;

    CharacterSelectionButton actualButton;
    Character actualCharacter;
    Vector2 startingTouchPosition = Vector2.zero;
    Vector2 screenSize = Vector2.zero;
    List<CharacterSelectionButton> activeButtons = new List<CharacterSelectionButton>();
    float maxScrollDist;
    float halfWidth;
    Tweener scrollTweener;
    public CharacterSelectionButton[] freeCharacterSelectionButtons;//Characters that can be used in the free version of the game
    /// <summary>
    /// Only set by the free-version branch of the first CreateCharacterButtons call.
    /// </summary>
    CharacterSelectionButton[] fullCharacterSelectionButtons;//All characters used in the full version of the game

    //A character button will be added from world into a specified position in the dock
    public void AddCharacterToDock(Character character, int position)
    {      
        // Every button with a matching job is inserted. position must be within
        // 0..activeButtons.Count, or List.Insert throws ArgumentOutOfRangeException.
        for (int i = 0; i < characterSelectionButtons.Length; i++)
        {
            if (characterSelectionButtons[i].characterJob == character.characterJob)
            {
                activeButtons.Insert(position, characterSelectionButtons[i]);
                characterSelectionButtons[i].EnableButton();
                characterSelectionButtons[i].AddCharacterToDock();
            }
        }

        // ReorderButtons rewrites positionInDock, so the indices stay consecutive after the
        // insert.
        ReorderButtons();
        UpdateDetectors();
    }

    //Animate all active buttons from the dock
    public void Show()
    {
        SetActiveButtons();

        for(int i = 0; i < activeButtons.Count; i++)
        {
            // The delay is |x| * 0.15. For example, a button at x 1.05 pops 0.1575 s after one at
            // the centre, so buttons pop outward from the middle.
            activeButtons[i].Pop(Mathf.Abs(activeButtons[i].transform.localPosition.x)*0.15f);
        }

        // The scroll is reset to centre every time the dock is shown.
        Vector3 localPos = charactersGroup.localPosition;
        localPos.x = 0;
        charactersGroup.localPosition = localPos;
    }

    //Animate all active buttons to the dock
    public void Hide()
    {
        for(int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].GoDown();
        }       
    }

    public void OnUserBoughtFullVersion()
    {
        // The dock is closed before the full button set is swapped in.
        slider.CloseDock(true);
        CreateCharacterButtons(true);
    }

    //Update the list of active buttons in the dock
    void UpdateActiveButtons()
    {
        //Clear the list every time we call it with the buttons that are in the room
        activeButtons.Clear();

        for(int i = 0; i < characterSelectionButtons.Length; i++)
        {
            // The check also disables buttons whose character is already in the room, so this pass
            // hides them.
            if(!characterSelectionButtons[i].CheckIfCharacterIsInActualRoom())
            {
                //Add the buttons that are not in the room
                activeButtons.Add(characterSelectionButtons[i]);
            }
        }

        for(int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].positionInDock = i;
        }

        UpdateDetectors();
    }

    //Update the collider sizes for every button
    void UpdateDetectors()
    {
        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].SetDetectors(i, activeButtons.Count);
        }

        // The dock-wide detector is enabled only when no buttons are active, so an empty dock
        // still has a drop target.
        if (activeButtons.Count == 0)
        {
            characterDetector.enabled = true;
        }
        else
        {
            characterDetector.enabled = false;
        }
    }

    //Updates buttons sorted in the dock
    void SetActiveButtons()
    {
        UpdateActiveButtons();

        int posIndex = 0;

        // Buttons are 0.7 apart and centred on 0. For example, 4 buttons sit at -1.05, -0.35, 0.35
        // and 1.05.
        float initialPositionX = (activeButtons.Count - 1) * -0.35f;

        foreach(CharacterSelectionButton button in activeButtons)
        {
            button.EnableButton();
            button.transform.localPosition = new Vector3(initialPositionX + (posIndex * 0.7f), button.transform.localPosition.y, button.transform.localPosition.z);
            posIndex++;
		}
    }

    //Updates buttons sorted in the dock, used when the dock is open because buttons must be animated
    void ReorderButtons()
    {
        float initialPositionX = (activeButtons.Count - 1) * -0.35f;

        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].positionInDock = i;
            // A button still in its drop animation is snapped into place rather than tweened.
            if (activeButtons[i].isAnimating)
            {
                activeButtons[i].transform.localPosition = new Vector3(initialPositionX + (i * 0.7f), 0, 0);
            }
            else
            {
                activeButtons[i].transform.DOLocalMoveX(initialPositionX + (i * 0.7f), 0.2f).SetEase(Ease.OutExpo);
            }
        }

        // Half the row length plus 0.35 of margin, minus the visible half width. For example, 10
        // buttons with halfWidth 3 give 0.85. Zero or less means the row fits and no scrolling
        // happens.
        maxScrollDist = (activeButtons.Count + 1) * 0.35f - halfWidth;
        Vector3 localPos = charactersGroup.localPosition;

        // Pulls the row back inside the limits after the button count changes.
        if (localPos.x < -maxScrollDist && maxScrollDist > 0)
        {
            scrollTweener = charactersGroup.DOLocalMoveX(-maxScrollDist, 0.2f).SetEase(Ease.OutExpo);
        }
        else if (localPos.x > maxScrollDist && maxScrollDist > 0)
        {
            scrollTweener = charactersGroup.DOLocalMoveX(maxScrollDist, 0.2f).SetEase(Ease.OutExpo);
        }
    }

    //TOUCH EVENTS

	//touch start
    void OnTouchStarted(object obj, System.EventArgs ev)
    {
        TransformGesture gesture = obj as TransformGesture;
        startingTouchPosition = gesture.ScreenPosition;
        // Recomputed here so the limits match the current button count.
        maxScrollDist = (activeButtons.Count + 1) * 0.35f - halfWidth;

        // Stops a running clamp tween so it does not fight the finger.
        if (scrollTweener != null)
            scrollTweener.Kill();

        actualCharacter = null;

        // The touch detector is a child of the button, so the button is found on its parent.
        actualButton = gesture.gameObject.transform.parent.GetComponent<CharacterSelectionButton>();

        // actualCharacter stays null if no character has this job.
        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i].characterJob == actualButton.characterJob)
            {
                actualCharacter = characters[i];
                break;
            }
        }
    }

    //touch move
    void OnTouch(object obj, System.EventArgs ev)
    {
        TransformGesture gesture = obj as TransformGesture;
        Vector3 localPos = charactersGroup.localPosition;

        //Scroll
        if (maxScrollDist > 0)
        {
            //different speed if it scroll past the limits
            if (localPos.x < -maxScrollDist && gesture.DeltaPosition.x < 0) localPos.x += gesture.DeltaPosition.x * 0.05f;
            else if (localPos.x > maxScrollDist && gesture.DeltaPosition.x > 0) localPos.x += gesture.DeltaPosition.x * 0.05f;
            else localPos.x += gesture.DeltaPosition.x;

            charactersGroup.localPosition = localPos;
        }

        // The view follows vertical drag at 10% speed when pushed below posY, or once the finger
        // is more than 100 px above where it started.
        Vector3 buttonPos = actualButton.view.transform.localPosition;

        //if the button value in Y is lower than the button view and the velocity is negative or we havent reach a threshold, movement will be slower
        if (buttonPos.y < actualButton.posY && gesture.DeltaPosition.y < 0 || (startingTouchPosition.y - gesture.ScreenPosition.y) < -100) buttonPos.y += gesture.DeltaPosition.y * 0.1f;
        else buttonPos.y += gesture.DeltaPosition.y;

        actualButton.view.transform.localPosition = buttonPos;

        //if we reach the threshold, the button will be added to world
		//threshold: we check all the button is in the middle of the screen for better feedback
        if ((startingTouchPosition.y - gesture.ScreenPosition.y) < -100)
        {
            // The character spawns only while the finger is in the middle 70% of the width and the
            // lower half of the screen. Otherwise later moves try again.
            if (gesture.ScreenPosition.x < screenSize.x * 0.15f || gesture.ScreenPosition.x > screenSize.x * 0.85f || gesture.ScreenPosition.y > screenSize.y * 0.5f)
                return;

            actualCharacter.DisableInteractablesTouchDetectors();

            actualButton.DisableButton();           
            // The wearables are saved before activation and restored after MoveToNewRoom.
            actualCharacter.KeepWearablesState();           
            actualCharacter.gameObject.SetActive(true);
            //parent to room
            actualCharacter.transform.position = SceneController.instance.GetActualRoom().transform.position;
            // The character is placed at the room origin, then parented to the room.
            actualCharacter.transform.SetParent(SceneController.instance.GetActualRoom().transform);

            //Check the character pos in local
            Vector3 charPos = actualCharacter.transform.localPosition;
            // Local X is clamped to ±4.5 inside the room.
            if (charPos.x < -4.5f) charPos.x = -4.5f;
            else if (actualCharacter.transform.localPosition.x > 4.5f) charPos.x = 4.5f;
            actualCharacter.transform.localPosition = charPos;

            // Hands the ongoing gesture to the character's drag, so the same finger keeps moving
            // it.
            actualCharacter.GetComponentInChildren<InteractableDragAndDrop>().ForceTouchFocusOnPosition(gesture);

            actualCharacter.MoveToNewRoom(SceneController.instance.actualRoom, SceneController.instance.actualDepth);
            actualCharacter.CharacterAnimation.ShowAnimation(CharacterAnimation.IDLE);
            actualCharacter.CharacterAnimation.ShowEyesNormal();
            actualCharacter.RestoreWearablesState();
            actualCharacter.GetComponent<Interactable>().betweenInteractablesCollider.enabled = false;
            // Removed before reordering so the remaining buttons close the gap.
            activeButtons.Remove(actualButton);           
            ReorderButtons();
            UpdateDetectors();

            StartCoroutine(EnableTouchDetectors());
            StartCoroutine(ShowCharacterIdleAnimation());
        }
    }

    //touch end
    void OnTouchEnded(object obj, System.EventArgs ev)
    {
        //Must return to a correct position if the scroll was outside the limit
        Vector3 localPos = charactersGroup.localPosition;
        // On release the row eases back inside the limits over 0.5 s.
        if (localPos.x < -maxScrollDist && maxScrollDist>0)
        {
            scrollTweener = charactersGroup.DOLocalMoveX(-maxScrollDist, 0.5f).SetEase(Ease.OutExpo);
        }
        else if (localPos.x > maxScrollDist && maxScrollDist > 0)
        {
            scrollTweener = charactersGroup.DOLocalMoveX(maxScrollDist, 0.5f).SetEase(Ease.OutExpo);
        }

        //return to original pos
        actualButton.view.transform.DOLocalMoveY(actualButton.posY, 0.3f).SetEase(Ease.OutBack);
    }

    IEnumerator ShowCharacterIdleAnimation()
    {
        yield return new WaitForSeconds(0.01f);
        actualCharacter.CharacterAnimation.ShowAnimation(CharacterAnimation.IDLE);
    }

    //This is necessary because if we enable instantly the other touch detectors, we could take the input of the button that was tapped before
    IEnumerator EnableTouchDetectors()
    {
        // 0.3 s.
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < characterSelectionButtons.Length; i++)
        {
            characterSelectionButtons[i].enabled = true;
        }
    }

    //Subscribe all touch events at start and select the buttons for the current version
    void CreateCharacterButtons(bool userBoughtFullVersion = false)
    {
        // Handlers are only subscribed on the first call. The purchase call skips this, so they
        // are not added twice.
        if (!userBoughtFullVersion)
        {
            for (int i = 0; i < characterSelectionButtons.Length; i++)
            {
                characterSelectionButtons[i].touchDetector.TransformStarted += OnTouchStarted;
                characterSelectionButtons[i].touchDetector.Transformed += OnTouch;
                characterSelectionButtons[i].touchDetector.TransformCompleted += OnTouchEnded;
                characterSelectionButtons[i].gameObject.SetActive(true);
            }
        }

		//if the user doesnt pay: we use only the free characters
        if (GameManager.instance.appDefinition.isFullVersion == false)
        {
            // Buttons from index 8 upward are full-version only and are hidden here.
            for (int i = 8; i < characterSelectionButtons.Length; i++)
            {
                characterSelectionButtons[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < freeCharacterSelectionButtons.Length; i++)
            {
                freeCharacterSelectionButtons[i].gameObject.SetActive(true);
            }
				
			//cache for full version characters
            fullCharacterSelectionButtons = characterSelectionButtons;
            //Only the characters here will be on the screen
            characterSelectionButtons = freeCharacterSelectionButtons;
        }
		//else player bought so we use all characters
        else if (userBoughtFullVersion && GameManager.instance.appDefinition.isFullVersion)
        {
            // Runs only when the purchase call arrives after isFullVersion has become true. It
            // restores the set cached by the free-version branch.
            characterSelectionButtons = fullCharacterSelectionButtons;

            for (int i = 8; i < characterSelectionButtons.Length; i++)
            {
                characterSelectionButtons[i].gameObject.SetActive(true);
            }
        }
    }

    void Start()
    {
        // The free or full button set must be chosen before SetActiveButtons lays it out.
        CreateCharacterButtons();

        // Read once here. OnTouch uses it for the spawn area.
        screenSize = new Vector2(Screen.width, Screen.height);
        SetActiveButtons();
        // The bottom-right viewport corner at depth 5.5 gives halfWidth, which sets the scroll
        // limit and the dock button placement.
        bottomRightAnchor.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0f, 5.5f));
        halfWidth = bottomRightAnchor.localPosition.x;

		//update the dock and dock button positions
        bottomAnchor.localPosition = new Vector3(0, bottomRightAnchor.localPosition.y, 5.5f);
        // The dock button sits 0.5 inside the right edge.
        dockButton.localPosition = new Vector3(halfWidth - 0.5f, -0.07f, 0f);
    }
}

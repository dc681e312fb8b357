using UnityEngine;
using DG.Tweening;
using TouchScript.Gestures;
using CalviLioKit;

public class CharacterSelectionButton : MonoBehaviour {

    public CharacterJob characterJob;
    public BoxCollider leftCollider;
    public BoxCollider rightCollider;
    public Character originalCharacter;

    [HideInInspector]
    public TransformGesture touchDetector;
    [HideInInspector]
    public int positionInDock;
    [HideInInspector]
    public Transform view;

    public float posY;

    public bool isAnimating { get; private set; }

    CharacterLook characterLook;

    //return true if the the character associated to this button is in the actual room
    public bool CheckIfCharacterIsInActualRoom()
    {
        // This also disables the button on a match, so it is not a pure query. In room 3 at depth
        // 0, characters in room 3 at either depth 0 or depth 1 count as present.
        if (SceneController.instance.GetActualRoom().RoomNumber == 3 && SceneController.instance.actualDepth == 0)
        {
            for(int i = 0; i < SceneController.instance.GetRoom(3, 0).RoomCharacters.Count; i++)
            {
                Character room_character = SceneController.instance.GetRoom(3, 0).RoomCharacters[i];

                if(room_character.characterJob == characterJob)
                {
                    DisableButton();
                    return true;
                }
            }

            for(int i = 0; i < SceneController.instance.GetRoom(3, 1).RoomCharacters.Count; i++)
            {
                Character room_character = SceneController.instance.GetRoom(3, 1).RoomCharacters[i];

                if(room_character.characterJob == characterJob)
                {
                    DisableButton();
                    return true;
                }
            }
        }
        else
        {
            for(int i = 0; i < SceneController.instance.GetActualRoom().RoomCharacters.Count; i++)
            {
                Character room_character = SceneController.instance.GetActualRoom().RoomCharacters[i];

                if(room_character.characterJob == characterJob)
                {
                    DisableButton();
                    return true;
                }
            }
        }

        // No match leaves the button's state untouched.
        return false;
    }

    public void DisableButton()
    {
        // The view and the touch detector are switched off before the object itself is
        // deactivated.
        view.gameObject.SetActive(false);
        touchDetector.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void EnableButton()
    {
        // The look is refreshed before showing, so the button mirrors the character's current
        // look.
        UpdateView();
        view.gameObject.SetActive(true);
        touchDetector.enabled = true;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Change position of the detectors depending on its position in the dock
    /// </summary>
    /// <param name="position">Character button position in the dock</param>
    /// <param name="totalActiveButtons">Total buttons in the dock that are on</param>
    public void SetDetectors(int position, int totalActiveButtons)
    {
        //if this is the only button, scrolling will not be possible, any touch detector will detect
        if (totalActiveButtons == 1)
        {
            // Both colliders are 3 wide, centred at ±1.25, so together they cover x from -2.75 to
            // 2.75.
            leftCollider.enabled = true;
            leftCollider.center = new Vector3(-1.25f, -0.25f, 0f);
            leftCollider.size = new Vector3(3f, 1.5f, 0.5f);

            rightCollider.enabled = true;
            rightCollider.center = new Vector3(1.25f, -0.25f, 0f);
            rightCollider.size = new Vector3(3f, 1.5f, 0.5f);
        }
        else
        {
			//if it is the first, left collider must be a bigger size than the rest buttons
            if (position == 0)
            {
                // First button: the wide left collider spans -2.75..0.25 and the right one only
                // -0.25..0.25.
                leftCollider.enabled = true;
                leftCollider.center = new Vector3(-1.25f, -0.25f, 0f);
                leftCollider.size = new Vector3(3f, 1.5f, 0.5f);

                rightCollider.enabled = true;
                rightCollider.center = new Vector3(0f, -0.25f, 0f);
                rightCollider.size = new Vector3(0.5f, 1.5f, 0.5f);
            }
            else if (position == totalActiveButtons - 1)
            {
				//if it is the last, right collider must be a bigger size than the rest buttons
                leftCollider.enabled = false;
                // For the last and middle buttons the left collider is disabled, so only the right
                // collider detects.
                leftCollider.center = new Vector3(0, -0.25f, 0f);
                leftCollider.size = new Vector3(0.5f, 1.5f, 0.5f);

                rightCollider.enabled = true;
                // Last button: the right collider spans -0.25..2.75.
                rightCollider.center = new Vector3(1.25f, -0.25f, 0f);
                rightCollider.size = new Vector3(3f, 1.5f, 0.5f);
            }
            else
            {
                leftCollider.enabled = false;
                leftCollider.center = new Vector3(0, -0.25f, 0f);
                leftCollider.size = new Vector3(0.5f, 1.5f, 0.5f);

                rightCollider.enabled = true;
                rightCollider.center = new Vector3(0, -0.25f, 0f);
                rightCollider.size = new Vector3(0.5f, 1.5f, 0.5f);
            }
        }
    }

	/// <summary>
	/// Animates the button to the dock
	/// </summary>
    public void AddCharacterToDock()
    {
        // isAnimating stays true until the drop ends or Pop or GoDown kills it. While it is set,
        // ReorderButtons snaps this button instead of tweening it.
        isAnimating = true;
        // Starts above the dock at y 1.0 and drops with an overshoot to posY.
        view.transform.localPosition = new Vector3(0, 1.0f, -0.4f);
        view.transform.DOLocalMoveY(posY, 0.4f).SetEase(Ease.OutBack).OnComplete(()=>{
            isAnimating = false;
        });
    }

	//Pop up animation, used when the dock is shown
    public void Pop(float delay)
    {
        // Killing first stops a pending GoDown or an earlier Pop from fighting this move.
        view.transform.DOKill();
        isAnimating = false;
        view.transform.localPosition = new Vector3(0, -1.3f, -0.4f);
        view.transform.DOLocalMoveY(posY, 0.5f).SetEase(Ease.OutBack).SetDelay(delay);
    }

    //animates to the depth of the dock
    public void GoDown()
    {
        view.transform.DOKill();
        isAnimating = false;
        // -1.3 is the same height Pop starts from, so the view is parked out of sight.
        view.transform.DOLocalMoveY(-1.3f, 0.5f).SetEase(Ease.OutExpo);
    }

    //Copies the look of the character for the button view
    void UpdateView()
    {
        characterLook.CopyLook(originalCharacter.characterLook);
    }

    void Awake()
    {
        // Requires children named "View" and "TouchDetector" (with a TransformGesture) and a
        // CharacterLook on this object.
        view = transform.Find("View");
        touchDetector = transform.Find("TouchDetector").GetComponent<TransformGesture>();
        characterLook = GetComponent<CharacterLook>();
    }

    void Start()
    {
        // Buttons start lowered until the dock calls Pop.
        GoDown();
    }
}

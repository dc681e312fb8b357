/*
 * Sends a depth change when the button is tapped, and keeps its bobbing arrow in step with the
 * game state and room transitions. isBusy blocks repeat taps from the first tap until a transition
 * finishes in this button's parent room; the location-changed message also sets it and hides the
 * arrow. Game states that hide the arrow remember its earlier visibility so that Playing can
 * restore it.
 */
using UnityEngine;
using CalviLioKit;
using TouchScript.Gestures;

public class DepthButton : MonoBehaviour
{
    public int depth;
    public float AmplitudeZ;
    public Transform Arrow;

    float m_initPosZ;
    RoomController roomController;
    TapGesture gesture;
    bool previousState;
    bool isHiddenByState;
    bool isBusy;

    void OnTap(object obj, System.EventArgs ev)
    {
        if(!isBusy)
        {
            isBusy = true;
            GameUIManager.instance.OnTapMoveDepthButton(depth);
        }
    }

    void OnGameStateChanged()
    {
        switch (GameManager.instance.gameState)
        {
            // Intro, Paused and GameTitle each hide the arrow and store its visibility, unless a
            // hiding state already did. Playing restores it, and other states leave it as is.
            case GameState.Intro:
                if (!isHiddenByState) previousState = Arrow.gameObject.activeSelf;
                Arrow.gameObject.SetActive(false);
                break;
            case GameState.Paused:
                if (!isHiddenByState) previousState = Arrow.gameObject.activeSelf;
                Arrow.gameObject.SetActive(false);
                break;
            case GameState.GameTitle:
                if (!isHiddenByState) previousState = Arrow.gameObject.activeSelf;
                Arrow.gameObject.SetActive(false);
                break;
            case GameState.Playing:
                Arrow.gameObject.SetActive(previousState);
                break;
        }
        // Set after the switch so the checks above see the last state; after Intro it is true, so
        // a following Paused keeps the visibility saved before Intro instead of storing false.
        isHiddenByState = GameManager.instance.gameState != GameState.Playing;
    }

    void OnLocationChanging()
    {
        Arrow.gameObject.SetActive(false);
        isBusy = true;
    }

    void OnFinishedTransition()
    {
        // Only the arrow in the room now shown becomes visible and tappable again; buttons in
        // other rooms stay busy until a transition ends in their room.
        if(SceneController.instance.GetActualRoom() == roomController)
        {
            Arrow.gameObject.SetActive(true);
            isBusy = false;
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
    }

    void Start()
    {      
        gesture = GetComponent<TapGesture>();
        gesture.Tapped += OnTap;

        //Storing the initial Z position at start
        m_initPosZ = Arrow.localPosition.z;

        roomController = GetComponentInParent<RoomController>();
        GameManager.instance.gameStateChanged += OnGameStateChanged;
        // Applies the current state once, so the arrow matches a state set before this
        // subscription.
        OnGameStateChanged();

        //location changing message
        MessageKit.AddObserver(GameDelegate.kMessageLocationChanged, OnLocationChanging);
        //finished transition message
        MessageKit.AddObserver(GameDelegate.kMessageLocationFinishedTransition, OnFinishedTransition);
    }

    void OnDestroy()
    {
        // Skips unsubscribing when no GameManager instance exists any more.
        if (GameManager.instance != null)
            GameManager.instance.gameStateChanged -= OnGameStateChanged;
        MessageKit.RemoveObserver(GameDelegate.kMessageLocationChanged, OnLocationChanging);
        MessageKit.RemoveObserver(GameDelegate.kMessageLocationFinishedTransition, OnFinishedTransition);
    }

    void Update()
    {
        //Using the sine function to create the up/down movement
        float newPosZ = m_initPosZ + AmplitudeZ * Mathf.Sin(6 * Time.time);

        // Sin(6t) repeats about every 1.05 s; X and Y are fixed at 0 and 0.05, replacing whatever
        // the arrow had there.
        Arrow.localPosition = new Vector3(0, 0.05f, newPosZ);
    }
}

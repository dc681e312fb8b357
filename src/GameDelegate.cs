/*
 * Ties game-state changes to the scene. It hides or shows the title, touch input and introduction
 * as the GameManager state moves between Intro, GameTitle and Playing. It also routes full-version
 * purchase requests, and the store's success callback, to the UI and the character dock. Start
 * registers the handlers and then applies the current state once.
 */
using UnityEngine;
using CalviLioKit;
using DG.Tweening;
using TouchScript;

/// <summary>
/// Central component for the game
/// </summary>
public class GameDelegate : Singleton<GameDelegate> {

	public GameTitleController GameTitle;

	public TouchManager touchManager;

	public UnityStandardAssets.ImageEffects.BlurOptimized mainCamera;
	public CharacterSelectionDock characterSelectionDock;

	/// <summary>
	/// These are MessageKit message ids, and the location-change id is the one observed to toggle
	/// room colliders.
	/// </summary>
	public const int kMessageLocationChanged = 50001;
	public const int kMessageLocationFinishedTransition = 50002;

	Introduction introduction;

	//PUBLIC ACTIONS
	
	
	/// <summary>
	/// Plays the button sound for the "Play" button called by the GameTitle
	/// </summary>
	public void PlayGame() {
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
	}

	public void OnGameStartedAfterIntroduction() {
		SceneController.instance.StartCountingTime();
	}

	public void OnBuyFullVersionButtonTap () {
		GameManager.instance.storeKit.AskToBuy ();
	}
	
	private void OnUserBoughtFullVersion () {
		GameUIManager.instance.HideBuyFullVersion();
		characterSelectionDock.OnUserBoughtFullVersion ();
	}

	#region MESSAGE OBSERVING METHODS
	
	/// <summary>
	/// Invoked everytime the GameManager game state changes
	/// </summary>
	private void OnGameStateChanged () {
		switch (GameManager.instance.gameState) {
		case GameState.Intro:
			// Touch input is turned off in Intro and GameTitle and is only switched back on in the
			// Playing case.
			touchManager.gameObject.SetActive(false);
			GameTitle.gameObject.SetActive(false);
			introduction.ShowIntroduction();
			break;
		case GameState.GameTitle:
			touchManager.gameObject.SetActive(false);
			GameTitle.Show ();
			break;
		case GameState.Playing:
			GameTitle.gameObject.SetActive(false);
			touchManager.gameObject.SetActive(true);
			GameUIManager.instance.HideGameTitle();			
			break;
		default:
			break;
		}
	}
	#endregion
	
	#region MONOBEHAVIOUR METHODS
	
	private void Start () {
		
		UIController.instance.AddCameraBlur(mainCamera);
		
		GameManager.instance.gameStateChanged += OnGameStateChanged;
		GameManager.instance.storeKit.onStorePurchaseSuccess += OnUserBoughtFullVersion;
		GameTitle.gameObject.SetActive(false);
		// introduction must be fetched before the call below, because the Intro case calls
		// ShowIntroduction on it.
		introduction = GetComponent<Introduction>();
		
		// Applies a state that was already set before this component subscribed, which the event
		// alone would not report.
		OnGameStateChanged ();
	}
	#endregion
	
}

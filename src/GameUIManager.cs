/*
 * Runs the in-game HUD: the room arrows, the menu button, the full-version purchase panel and the
 * intro letterbox bars. The tap handlers send navigation to SceneController. isMovingRooms,
 * cleared by a one-second DOTween sequence, stops repeated taps during that second. Start
 * subscribes to game-state changes and to location messages; OnDestroy removes the location
 * observers. Location messages hide the arrows while a move is under way and restore them when it
 * finishes. Outside the full version, each move checks whether the purchase panel should appear.
 * Awake deactivates the groups before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CalviLioKit;

public class GameUIManager : Singleton<GameUIManager>
{
	[Header("View Elements")]
	public GameObject MenuButton;
	public GameObject RightArrow;
	public GameObject LeftArrow;
	
	[Header("View Windows")]
	public GameObject GameTitleGroup;
	
	[Header("Full Version")]
	public GameObject BuyFullVersionGroup;
	public Text BuyButtonText;
	public RectTransform ScreenshotsGroup;
	public BuyFullVersionController BuyFullVersionController;
	
	[Header("Game Intro")]
	public Introduction Introduction;
	public GameObject GameIntroGroup;
	public RectTransform GameIntroLowerBar;
	public RectTransform GameIntroUpperBar;
	
	bool isMovingRooms;
	bool isShowingBlur;
	bool isShowingBackground;
	bool isShowingFullVersion;
	
	/// <summary>
	/// Cleared when the state becomes Intro, so only the first Play tap goes through the
	/// introduction.
	/// </summary>
	bool isFirstTime = true;

	public void OnTapChangeRoomButton(int direction)
	{
		if(isMovingRooms){
			return;
		}
		
		isMovingRooms = true;
		
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.ChangeRoom,  SoundKitChannel.SFX_CHANNEL);
		
		
		// Acts as a cooldown: after one second the callback clears isMovingRooms and taps are
		// accepted again.
		Sequence s = DOTween.Sequence();

		s.AppendInterval(1);
		s.AppendCallback(()=>{
			isMovingRooms = false;
		});
		
		SceneController.instance.ChangeRoom(direction);

		SetDirectionArrows();

		if(GameManager.instance.appDefinition.isFullVersion == false){
			ShowOrHideFullVersionAd();
		}
	}

	public void OnTapMoveDepthButton(int depth)
	{
		if(isMovingRooms){
			return;
		}
		
		isMovingRooms = true;
		
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.ChangeRoom,  SoundKitChannel.SFX_CHANNEL);
		
		
		Sequence s = DOTween.Sequence();
		
		s.AppendInterval(1);
		s.AppendCallback(()=>{
			isMovingRooms = false;
		});
		SceneController.instance.ChangeDepth(depth);

		SetDirectionArrows();

		if(GameManager.instance.appDefinition.isFullVersion == false){
			ShowOrHideFullVersionAd();
		}
	}

	public void OnTapOnPlayButton()
	{
		if(isFirstTime){
			GameManager.instance.SetGameState(GameState.Intro);
		}else{
			GameManager.instance.SetGameState(GameState.Playing);
		}
	
		
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
	}
	
	public void OnTapOnHomeButton()
	{		
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);
		
		GameManager.instance.SetGameState(GameState.GameTitle);
	}

	public void OnTapOnParentalControlButton()
	{		
		// Opens the parental gate with the key "ParentalControl" and passes parentalControl.Show
		// to it as the callback.
		UIController.instance.parentalGate.Show("ParentalControl", UIController.instance.parentalControl.Show);
	}

	public void HideMenuButtonForIntroduction()
	{
		MenuButton.SetActive(false);
	}

	public void HideGameTitle()
	{
		// The arrows are activated with their images off, then an image is enabled only if that
		// direction exists. Room 0 is the first room and room 7 the last.
		LeftArrow.SetActive(true);	
		LeftArrow.GetComponent<Image>().enabled = false;
		RightArrow.SetActive(true);
		RightArrow.GetComponent<Image>().enabled = false;
		MenuButton.SetActive(true);
	
		
		if(SceneController.instance.actualRoom != 0){
			LeftArrow.GetComponent<Image>().enabled = true;
		}
		
		if(SceneController.instance.actualRoom != 7){
			RightArrow.GetComponent<Image>().enabled = true;
		}
	}

	public void HideBuyFullVersion()
	{
		if(isShowingFullVersion){
		
			UIController.instance.HideBlur(false);

			MenuButton.SetActive(true);
	
			isShowingFullVersion = false;

			BuyFullVersionController.HideBuyFullVersionBackground();
			
			// Leaves sideways to x 3000 and deactivates on completion. HideFullVersionAd, by
			// contrast, leaves upward.
			BuyFullVersionGroup.transform.DOLocalMoveX(3000, 1).SetEase(Ease.InOutQuad).OnComplete(()=>{
				BuyFullVersionGroup.SetActive(false);
			});

			MenuButton.GetComponent<RectTransform>().DOAnchorPosX(160, 1).SetEase(Ease.InOutQuad);
		}
	}

	public void ShowGameIntroBars()
	{
		GameIntroGroup.SetActive(true);

		GameIntroUpperBar.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.InOutQuint);
		GameIntroLowerBar.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.InOutQuint);
	}

	public void HideGameIntroBars()
	{
		GameIntroUpperBar.DOScale(new Vector3(1,0,1), 0.5f).SetEase(Ease.InOutQuint);
		// The completion is attached only to the lower bar. Both bars use the same duration, so
		// the intro ends and Playing starts once they have collapsed.
		GameIntroLowerBar.DOScale(new Vector3(1,0,1), 0.5f).SetEase(Ease.InOutQuint).OnComplete(()=>{
			GameDelegate.instance.OnGameStartedAfterIntroduction();
			GameIntroGroup.SetActive(false);
			GameManager.instance.SetGameState(GameState.Playing);
		});

	}

	void ShowOrHideFullVersionAd()
	{
		int actualRoomNumber = SceneController.instance.actualRoom;
		int actualDepthNumber = SceneController.instance.actualDepth;

		// The panel shows only at depth 1 in rooms other than 2, 3 and 4; any other location hides
		// it.
		if(actualDepthNumber == 1){
			if(actualRoomNumber == 2 || actualRoomNumber == 3 || actualRoomNumber == 4){
				HideFullVersionAd();
			}else{
				
				if(isShowingFullVersion){
					// Screenshots are offset by room: room 5 gives -1560 × 2 = -3120, room 1 gives
					// +3120 and room 0 gives +4680.
					ScreenshotsGroup.DOLocalMoveX(-1560 * (actualRoomNumber - 3), 1).SetEase(Ease.InOutQuad);
				}else{
					ShowFullVersionAd(actualRoomNumber);
				}
			}
		}else{
			HideFullVersionAd();
		}
	}
	
	void ShowFullVersionAd(int actualRoomNumber)
	{
		isShowingFullVersion = true;

		// The button label is set to the price returned by storeKit for the app's in-app id.
		BuyButtonText.text = GameManager.instance.storeKit.GetProductPrice(GameManager.instance.appDefinition.inAppId);
		
		BuyFullVersionController.ShowBuyFullVersionBackground();
		
		BuyFullVersionGroup.SetActive(true);

		// The near-instant 0.01 s move places the right screenshot before the panel slides in.
		ScreenshotsGroup.DOLocalMoveX(-1560 * (actualRoomNumber - 3), 0.01f);

		// The panel starts 2000 above and slides to 0. Blur is shown only after it arrives, and
		// the menu button moves off to x -3000 meanwhile.
		BuyFullVersionGroup.transform.localPosition = new Vector3(0, 2000, 0);
		
		BuyFullVersionGroup.transform.DOLocalMoveY(0, 1).SetEase(Ease.InOutQuad).OnComplete(()=>{
			UIController.instance.ShowBlur();
		});

		MenuButton.GetComponent<RectTransform>().DOAnchorPosX(-3000, 1).SetEase(Ease.InOutQuad);
	}
	
	void HideFullVersionAd()
	{
		if(isShowingFullVersion){
			
			BuyFullVersionController.HideBuyFullVersionBackground();
			
			UIController.instance.HideBlur(false);
			
			isShowingFullVersion = false;
			
			BuyFullVersionGroup.transform.DOLocalMoveY(3000, 1).SetEase(Ease.InOutQuad).OnComplete(()=>{
				BuyFullVersionGroup.SetActive(false);
			});
			
			// Returns the menu button to x 160, its on-screen position.
			MenuButton.GetComponent<RectTransform>().DOAnchorPosX(160, 1).SetEase(Ease.InOutQuad);
		}
	}
	
	void SetDirectionArrows()
	{
		if(SceneController.instance.actualRoom == 0){
			LeftArrow.GetComponent<Image>().enabled = false;
			RightArrow.GetComponent<Image>().enabled = true;
		}else if(SceneController.instance.actualRoom == 7){
			LeftArrow.GetComponent<Image>().enabled = true;
			RightArrow.GetComponent<Image>().enabled = false;
		}else{
			LeftArrow.GetComponent<Image>().enabled = true;
			RightArrow.GetComponent<Image>().enabled = true;
		}
	}	

	void OnGameStateChanged()
	{
		switch(GameManager.instance.gameState){

			case GameState.Intro:
			{	
				isFirstTime = false;
				break;	
			}
			case GameState.Paused:
			{	
				
				break;
			}
			// The title screen shows no menu button or arrow images.
			case GameState.GameTitle:
			{	
				MenuButton.SetActive(false);
				LeftArrow.GetComponent<Image>().enabled = false;	
				RightArrow.GetComponent<Image>().enabled = false;
				break;	
			}
			case GameState.Playing:
			{	
				SetDirectionArrows();
				break;	
			}
			
			default:
				break;
		}
	}

	void OnLocationChanging()
	{
		// Kills any running arrow tweens so they don't fight the new move. Depth 0 puts the arrows
		// at y 0, other depths at y 194. The images stay hidden until OnLocationChanged calls
		// SetDirectionArrows.
		LeftArrow.transform.DOKill();
		RightArrow.transform.DOKill();
		
		if(SceneController.instance.actualDepth == 0 ){
			LeftArrow.transform.DOLocalMoveY(0, 1).SetDelay(0.33f).SetEase(Ease.InOutQuad);
			RightArrow.transform.DOLocalMoveY(0, 1).SetDelay(0.33f).SetEase(Ease.InOutQuad);
		}else{
			LeftArrow.transform.DOLocalMoveY(194, 1).SetDelay(0.33f).SetEase(Ease.InOutQuad);
			RightArrow.transform.DOLocalMoveY(194, 1).SetDelay(0.33f).SetEase(Ease.InOutQuad);
		}
	
		LeftArrow.GetComponent<Image>().enabled = false;
		RightArrow.GetComponent<Image>().enabled = false;
	}

	void OnLocationChanged()
	{	
		SetDirectionArrows();
	}

	void Awake ()
	{		
		MenuButton.SetActive(false);
		GameTitleGroup.SetActive(false);
		BuyFullVersionGroup.SetActive(false);
		GameIntroGroup.SetActive(false);
	}
	
	void Start ()
	{
		GameManager.instance.gameStateChanged += OnGameStateChanged;
		
		MessageKit.AddObserver(GameDelegate.kMessageLocationChanged, OnLocationChanging);
		MessageKit.AddObserver(GameDelegate.kMessageLocationFinishedTransition, OnLocationChanged);

		// Applies the current state once, since no change event has fired yet for it.
		OnGameStateChanged();
	}

	void OnDestroy ()
	{
		MessageKit.RemoveObserver(GameDelegate.kMessageLocationChanged, OnLocationChanging);
		MessageKit.RemoveObserver(GameDelegate.kMessageLocationFinishedTransition, OnLocationChanged);
	}
}

using System;
using UnityEngine;
using CalviLioKit;

/// <summary>
/// Game-wide state and the kit's services. The game starts at the title. The full version is
/// unlocked only by the store's purchase success.
/// </summary>
public class GameManager : Singleton<GameManager> {

	public SoundKit soundKit;
	public StoreKit storeKit;
	public AnalyticsKit analyticsKit;
	public AppDefinition appDefinition = new AppDefinition();

	public GameState gameState { get; private set; } = GameState.GameTitle;

	/// <summary>
	/// Raised after every SetGameState.
	/// </summary>
	public event Action gameStateChanged;

	public void SetGameState(GameState state) {
		gameState = state;
		if (gameStateChanged != null) {
			gameStateChanged();
		}
	}

	private void OnStorePurchaseSuccess() {
		appDefinition.isFullVersion = true;
	}

	/// <summary>
	/// Subscribed in Awake, before any Start, so isFullVersion is already set when the other
	/// purchase listeners (GameDelegate and the dock) run.
	/// </summary>
	void Awake() {
		storeKit.onStorePurchaseSuccess += OnStorePurchaseSuccess;
	}
}

/// <summary>
/// States of the game, held by GameManager.
/// </summary>
public enum GameState {
	Intro,
	GameTitle,
	Playing,
	Paused
}

/// <summary>
/// Poses a character can show.
/// </summary>
public enum CharacterAnimation {
	IDLE,
	WALK,
	SIT_DOWN
}

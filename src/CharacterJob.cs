/// <summary>
/// One value a dock character: links a Character to its CharacterSelectionButton. The dock
/// shows the first 8 in the free version; the rest are full-version only.
/// </summary>
public enum CharacterJob {
	Character01,
	Character02,
	Character03,
	Character04,
	Character05,
	Character06,
	Character07,
	Character08,
	Character09,
	Character10,
	Character11,
	Character12
}

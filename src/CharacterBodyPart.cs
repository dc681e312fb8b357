/// <summary>
/// Wearable slots of a character.
/// </summary>
public enum CharacterBodyPart {
	None,
	LeftArm,
	RightArm,
	Head,
	WholeBody
}

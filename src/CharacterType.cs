/// <summary>
/// Kind of character, as bit flags so a seat can accept several kinds at once.
/// </summary>
[System.Flags]
public enum CharacterType {
	None = 0,
	Adult_Male = 1,
	Adult_Female = 2,
	Kid_Male = 4,
	Kid_Female = 8,
	Baby = 16,
	Dog = 32,
	Any = Adult_Male | Adult_Female | Kid_Male | Kid_Female | Baby | Dog
}

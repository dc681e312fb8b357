/// <summary>
/// Slot size an item takes on a shelf.
/// </summary>
public enum StorableSize {
	NULL,
	BOOK,
	SMALL,
	MEDIUM,
	BIG,
	EXTRA_LARGE
}

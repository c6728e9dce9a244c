/// <summary>
/// Language choice, with None and All as special values ahead of the real languages.
/// </summary>
public enum Language {		
	None,
	All,
	English,
	Russian
}

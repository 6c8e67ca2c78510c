using UnityEngine;

public enum ETextLanguage
{
	ENGLISH,
	GERMAN,
	FRENCH,
	SPANISH,
	PORTUGUESE,
	/// <summary>
	/// COUNT equals the number of languages (5) and must stay last.
	/// </summary>
	COUNT
}

public enum ETextType
{
	BITMAP,
	VECTOR
}

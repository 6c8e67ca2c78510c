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

/// <summary>
/// Text table ids of the round-end bubble, cast to int.
/// </summary>
public enum ETexts
{
	PAUSE = 501,
	COINS_GAINED = 502,
	YOUR_BALANCE = 503,
	NEW_BEST_SCORE = 504,
	SCORE = 505,
	NEW = 506,
	RECORD = 507,
	SKIP_ROUND = 508,
	BUY_COINS = 509,
	CHALLENGE_FRIEND_SEND = 510,
	CHALLENGE_FRIEND_LINE2 = 511
}

/// <summary>
/// Text table ids of the bullet time captions. The compliments take consecutive ids from
/// ID_FIRST_COMPLIMENT, one for each entry of CBulletTime.m_Compliments.
/// </summary>
public static class ETextIDs
{
	public const int ID_LAST_MOVE = 1101;
	public const int ID_SUPER_MOVE = 1102;
	public const int ID_FIGHT_FOR_LIFE = 1103;
	public const int ID_FIRST_COMPLIMENT = 1110;
}

/// <summary>
/// Text table ids of the review prompt, the Save Me offer and the shop.
/// </summary>
public static class TEXT
{
	public const int SHOP_PURCHASE = 810;
	public const int REVIEWNAG_TITLE = 1501;
	public const int REVIEWNAG_OK = 1502;
	public const int REVIEWNAG_LATER = 1503;
	public const int REVIEWNAG_NO = 1504;
	public const int SAVEME_SAVE = 1601;
	public const int SAVEME_ME = 1602;
	public const int SAVEME_SKIP = 1603;
}

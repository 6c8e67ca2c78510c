/*
 * Builds and serves a static registry of level packs keyed by name. Init fills it once with
 * hand-written data: six main packs named "2 tubes" to "7 tubes" and two kids packs. Every level
 * is built from constructor values and optional setter counts, then handed to AddLevel. On each
 * pack's final level, AddLevel gets a non-empty second argument: the next pack's name or
 * "--menu--". GenerateSuddenDeathLevelPack builds a five-level "SuddenDeath" pack from random
 * picks and reports each pick to CItemsDB, and the two getters read the shared dictionary by name,
 * so all three need Init to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds only static state, so every caller in the program shares one registry; the dictionary can
/// change after Init because the sudden-death generator removes and re-adds its own entry.
/// </summary>
public static class CLevelDefinitions
{
	/// <summary>
	/// Maps a pack name to its pack; keys are the exact strings used in Init and "SuddenDeath", and
	/// lookups are case- and space-sensitive, so "3 tubes" and "3tubes" are different keys.
	/// </summary>
	private static Dictionary<string, CLevelPackDefinition> s_LevelDefinitions = new Dictionary<string, CLevelPackDefinition>();
	/// <summary>
	/// Becomes true only after the last pack has been added, and Init uses it to skip any later
	/// call.
	/// </summary>
	private static bool s_Inited = false;
	
	/// <summary>
	/// Fills the registry with every fixed pack; calling it again is harmless because of the guard,
	/// but the getters and the sudden-death generator throw KeyNotFoundException for these names
	/// until it has run.
	/// </summary>
	public static void Init()
	{
		// Needed because Dictionary.Add throws ArgumentException on a duplicate key, so a second
		// full pass would fail at the first Add of "2 tubes".
		if (s_Inited)
		{
			return;
		}
		
		// Both locals are reassigned for every new pack and level; each pack is stored in the
		// dictionary right after construction, so later additions go into the stored pack.
		CLevelPackDefinition levelPack;
		CLevelDefinition level;
		
		// The float given to each pack rises by 1.0 per main pack, from 0.0 for "2 tubes" to 5.0
		// for "7 tubes"; the kids packs repeat 0.0 and 1.0.
		levelPack = new CLevelPackDefinition( 0.0f );
		s_LevelDefinitions.Add( "2 tubes", levelPack );

		// The first int always equals the number of non-empty names among the seven string slots
		// that follow; unused slots are padded with string.Empty, and the last two ints come after
		// the seventh slot.
		level = new CLevelDefinition( 2, 4.0f, "red", "blue", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, 10, -1 );
		// The tricky-item codes are passed as strings and kept as written, including leading zeros
		// such as "06" further down, so they must not be turned into numbers when edited.
		level.SetTrickyItems( new string[] { "79" } );
		// An empty second argument is used for every level except the last one of a pack.
		levelPack.AddLevel( level, string.Empty );
		
		// The next-to-last int steps from 10 to 15 to 20 over the first three levels of this pack;
		// from the fourth level on it is -1, as in every later main pack.
		level = new CLevelDefinition( 2, 4.0f, "paper", "glass", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, 15, -1 );
		// Setter calls are optional and independent; a level that never calls one keeps whatever
		// default the constructor gives it.
		level.SetBonusCoinsCount(1);
		level.SetTrickyItems( new string[] { "137", "142" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "outdoor", "indoor", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		level.SetBonusCoinsCount(1);
		level.SetBonusRepairCount(1);
		level.SetSwapCount(1);
		level.SetTrickyItems( new string[] { "165", "357" } );
		levelPack.AddLevel( level, string.Empty );
		
		// Both trailing ints are -1 here, the value every main-pack level uses from this one
		// onward.
		level = new CLevelDefinition( 2, 4.0f, "adult", "child", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusTimewarpCount(1);
		// Split counts in the main packs range from 1 to 6 in this data.
		level.SetSplitCount(2);
		level.SetTrickyItems( new string[] { "155" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "vegetable", "fruit", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusHintCount(1);
		level.SetSplitCount(3);
		level.SetSwapCount(1);
		level.SetTrickyItems( new string[] { "115", "118" } );
		// This level closes the pack, so the name of the next pack, "3 tubes", is passed instead
		// of an empty string; it must match the key added below.
		levelPack.AddLevel( level, "3 tubes" );
		
		level = new CLevelDefinition( 2, 4.0f, "food", "drink", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(1);
		level.SetEarthquakeCount(1);
		level.SetSplitCount(2);
		level.SetTrickyItems( new string[] { "269" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "work", "leisure", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetSplitCount(2);
		level.SetTrickyItems( new string[] { "63" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "cheap", "expensive", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSandstormCount(1);
		level.SetBlackoutCount(1);
		// This level has no SetTrickyItems call, unlike most of its neighbours.
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "modern", "historical", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(1);
		level.SetSplitCount(3);
		level.SetTrickyItems( new string[] { "97" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "fast", "slow", string.Empty, 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetBlackoutCount(1);
		level.SetSplitCount(1);
		levelPack.AddLevel( level, string.Empty );

		
		// Second main pack; its key must stay equal to the string passed on the last "2 tubes"
		// level above.
		levelPack = new CLevelPackDefinition( 1.0f );
		s_LevelDefinitions.Add( "3 tubes", levelPack );
		
		// Three names fill the first three slots, so the first int is 3 and four slots remain
		// string.Empty; the float drops from 4.0 to 3.5 for this pack.
		level = new CLevelDefinition( 3, 3.5f, "green", "black", "yellow", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(2);
		level.SetSwapCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "metal", "plastic", "bio", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSandstormCount(1);
		// Setting a split count of 6 with three names is the highest split count in this pack.
		level.SetSplitCount(6);
		level.SetTrickyItems( new string[] { "170" } );
		levelPack.AddLevel( level, string.Empty );
		
        level = new CLevelDefinition( 3, 3.5f, "rounded", "sharp", "squared", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetBonusCoinsCount(1);
		level.SetEarthquakeCount(1);
		level.SetSpeedCount(1);
		level.SetTrickyItems( new string[] { "157" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "feet", "hand", "head", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetBonusHintCount(1);
		level.SetCactusesCount(2);
		level.SetSplitCount(3);
		level.SetBlackoutCount(1);
		level.SetTrickyItems( new string[] { "289", "258" } );
		levelPack.AddLevel( level, string.Empty );
		
        level = new CLevelDefinition( 3, 3.5f, "stone", "flammable", "cold", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetSwapCount(1);
		level.SetSplitCount(3);
		// "06" keeps its leading zero as a string code.
		level.SetTrickyItems( new string[] { "06", "375" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "no legs", "two legs", "four legs",
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetSplitCount(1);
		level.SetBlackoutCount(1);
		level.SetTrickyItems( new string[] { "26" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "city", "mountain", "sea", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetBonusCoinsCount(1);
		level.SetSandstormCount(1);
		level.SetSwapCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "kitchen", "kids' room", "bathroom", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSpeedCount(1);
		level.SetSplitCount(4);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "air", "water", "ground", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetBlackoutCount(1);
		level.SetSplitCount(2);
		level.SetSpeedCount(1);
		level.SetTrickyItems( new string[] { "49", "365" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 3.5f, "liquid", "gas", "solid", 
			string.Empty, string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetCactusesCount(4);
		level.SetEarthquakeCount(1);
		level.SetSplitCount(4);
		level.SetSwapCount(1);
		level.SetSpeedCount(1);
		level.SetTrickyItems( new string[] { "205", "195", "281" } );
		// Tenth and last level of "3 tubes"; the second argument names the pack added next.
		levelPack.AddLevel( level, "4 tubes" );
		
		
		// Third main pack, with float 2.0; the sudden-death generator looks it up by this exact
		// key.
		levelPack = new CLevelPackDefinition( 2.0f );
		s_LevelDefinitions.Add( "4 tubes", levelPack );
		
		// From four names on, the float is 3.0 for every remaining main pack, and the first int is
		// 4 with three padded slots.
		level = new CLevelDefinition( 4, 3.0f, "one", "two", "three", "four", 
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(3);
		level.SetBlackoutCount(1);
		level.SetTrickyItems( new string[] { "262" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "automobile", "air", "bike", "sea",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(1);
		level.SetSwapCount(1);
		level.SetSplitCount(2);
		level.SetSpeedCount(1);
		level.SetTrickyItems( new string[] { "19", "260" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "art", "engineering", "fashion", "food",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSplitCount(3);
		level.SetBonusCoinsCount(1);
		level.SetSpeedCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "kitchen", "living room", "garage", "kids' room",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetSplitCount(2);
		level.SetCactusesCount(2);
		level.SetBlackoutCount(1);
		level.SetEarthquakeCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "light", "plant", "red", "attack",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(2);
		level.SetSplitCount(4);
		level.SetTrickyItems( new string[] { "07", "193" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "wood", "sign", "hot", "animal",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetBonusTimewarpCount(1);
		level.SetSpeedCount(1);
		level.SetSwapCount(1);
		level.SetSplitCount(1);
		level.SetTrickyItems( new string[] { "295" } );
		levelPack.AddLevel( level, string.Empty );
		
        // Names repeat across packs (here "three", which also names a level slot in "6 tubes"), so
        // names are not unique identifiers.
        level = new CLevelDefinition( 4, 3.0f, "growing", "safe", "sport", "three",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetEarthquakeCount(1);
		level.SetSplitCount(2);
		level.SetTrickyItems( new string[] { "05", "207", "411" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "yellow", "technology", "paper", "organic",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetSplitCount(2);
		level.SetSpeedCount(2);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "winter", "noisy", "measure", "orange",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetSwapCount(2);
		level.SetSplitCount(4);
		level.SetCactusesCount(3);
		level.SetBonusRepairCount(1);
		level.SetTrickyItems( new string[] { "101" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 4, 3.0f, "connection", "liquid", "green", "historical",
			string.Empty, string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(3);
		level.SetBonusHintCount(1);
		level.SetSplitCount(4);
		level.SetBlackoutCount(1);
		level.SetSpeedCount(2);
		// Closes "4 tubes" and points at "5 tubes".
		levelPack.AddLevel( level, "5 tubes" );
		
		
		// Fourth main pack, float 3.0; like the others before "7 tubes", it holds ten levels.
		levelPack = new CLevelPackDefinition( 3.0f );
		s_LevelDefinitions.Add( "5 tubes", levelPack );
		
		// Five names leave two padded slots; the first int is 5.
		level = new CLevelDefinition( 5, 3.0f, "sweet", "fruit", "vegetable", "meat", "drink",
			string.Empty, string.Empty, -1, -1 );
		level.SetSplitCount(2);
		levelPack.AddLevel( level, string.Empty );
		// In this pack SetTrickyItems comes after AddLevel, on the same level object that was just
		// added.
		level.SetTrickyItems( new string[] { "180" } );

		level = new CLevelDefinition( 5, 3.0f, "transport", "two", "music", "hot", "green",
			string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetBonusRepairCount(1);
		level.SetSplitCount(3);
		level.SetSwapCount(1);
		level.SetSandstormCount(1);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "82", "114" } );
		
		level = new CLevelDefinition( 5, 3.0f, "plastic", "sharp", "kitchen", "sport", "nature",
			string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(2);
		level.SetSpeedCount(1);
		level.SetEarthquakeCount(1);
		level.SetSplitCount(6);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "93", "302" } );
		
		level = new CLevelDefinition( 5, 3.0f, "game", "art", "flying", "wood", "office",
			string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(4);
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(2);
		level.SetSandstormCount(1);
		level.SetBlackoutCount(1);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "311", "353", "378" } );
		
		level = new CLevelDefinition( 5, 3.0f, "technology", "sign", "glass", "cold", "stripes",
			string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(3);
		level.SetSwapCount(1);
		level.SetSpeedCount(1);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "267" } );
		
		level = new CLevelDefinition( 5, 3.0f, "traveling", "music", "slow", "stone", "bathroom",
			string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetBonusTimewarpCount(1);
		level.SetSplitCount(1);
		level.SetBlackoutCount(1);
		// No SetTrickyItems call follows this level.
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 5, 3.0f, "toxic", "healthy", "business", "rounded", "swim",
			string.Empty, string.Empty, -1, -1 );
		level.SetSandstormCount(1);
		level.SetCactusesCount(3);
		level.SetEarthquakeCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 5, 3.0f, "blue", "feather", "cloth", "fast", "sharp",
			string.Empty, string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetCactusesCount(5);
		level.SetSplitCount(4);
		level.SetSwapCount(1);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "286", "342", "408" } );
		
		level = new CLevelDefinition( 5, 3.0f, "office", "vegetarian", "flying", "meat", "fun",
			string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSplitCount(1);
		level.SetSwapCount(1);
		level.SetEarthquakeCount(1);
		levelPack.AddLevel( level, string.Empty );
		level.SetTrickyItems( new string[] { "62", "198" } );
		
		level = new CLevelDefinition( 5, 3.0f, "danger", "head", "squared", "sea", "gas",
			string.Empty, string.Empty, -1, -1 );
		level.SetCactusesCount(2);
		level.SetBonusCoinsCount(2);
		level.SetBlackoutCount(1);
		level.SetSpeedCount(2);
		level.SetSplitCount(4);
		level.SetTrickyItems( new string[] { "151" } );
		// Closes "5 tubes" and points at "6 tubes".
		levelPack.AddLevel( level, "6 tubes" );


		// Fifth main pack, float 4.0; its levels use six names and one padded slot.
		levelPack = new CLevelPackDefinition( 4.0f );
		s_LevelDefinitions.Add( "6 tubes", levelPack );

		level = new CLevelDefinition( 6, 3.0f, "metal", "plastic", "liquid", "bio", "three", "historical",
			string.Empty, -1, -1 );
		level.SetSplitCount(3);
		level.SetSandstormCount(1);
		level.SetTrickyItems( new string[] { "40", "183" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "drink", "food", "leisure", "work", "slow", "sharp",
			string.Empty, -1, -1 );
		level.SetEarthquakeCount(1);
		level.SetSplitCount(3);
		level.SetCactusesCount(2);
		level.SetSwapCount(1);
		level.SetTrickyItems( new string[] { "334", "58" } );
		levelPack.AddLevel( level, string.Empty );
		
		// Six room names fill six slots; the seventh stays string.Empty.
		level = new CLevelDefinition( 6, 3.0f, "bathroom", "office", "living room", "kitchen", "garage", "kids' room",
			string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(4);
		level.SetBlackoutCount(1);
		level.SetSpeedCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "swim", "air", "plant", "paper", "stone", "noisy",
			string.Empty, -1, -1 );
		level.SetSwapCount(1);
		level.SetSplitCount(5);
		level.SetSandstormCount(1);
		level.SetBonusHintCount(1);
		level.SetTrickyItems( new string[] { "122", "351" } );
		levelPack.AddLevel( level, string.Empty );
		
        level = new CLevelDefinition( 6, 3.0f, "flying", "cold", "glass", "cloth", "tool", "sport",
			string.Empty, -1, -1 );
		level.SetCactusesCount(1);
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(6);
		level.SetSpeedCount(1);
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "warm", "food", "yellow", "wood", "two", "communication",
			string.Empty, -1, -1 );
		level.SetSwapCount(1);
		level.SetBlackoutCount(2);
		level.SetTrickyItems( new string[] { "150", "169" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "paper", "red", "glass", "skin", "fur", "green",
			string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetSplitCount(2);
		level.SetSwapCount(1);
		level.SetSandstormCount(1);
		level.SetTrickyItems( new string[] { "383" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "traveling", "sign", "living room", "animal", "black", "historical",
			string.Empty, -1, -1 );
		level.SetCactusesCount(3);
		level.SetSpeedCount(1);
		level.SetBonusTimewarpCount(1);
		level.SetSplitCount(4);
		level.SetTrickyItems( new string[] { "301" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "feet", "cold", "business", "four", "air", "danger",
			string.Empty, -1, -1 );
		level.SetBonusCoinsCount(1);
		level.SetBonusRepairCount(1);
		level.SetSpeedCount(1);
		level.SetBlackoutCount(1);
		level.SetSandstormCount(1);
		level.SetSplitCount(4);
		level.SetTrickyItems( new string[] { "294", "371" } );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 6, 3.0f, "noisy", "light", "water", "forest", "head", "school",
			string.Empty, -1, -1 );
		level.SetCactusesCount(4);
		level.SetBonusCoinsCount(2);
		level.SetBlackoutCount(1);
		level.SetSwapCount(2);
		level.SetSplitCount(5);
		level.SetSpeedCount(1);
		// Closes "6 tubes" and points at "7 tubes"; "6 tubes" is the largest pack the sudden-death
		// generator draws from.
		levelPack.AddLevel( level, "7 tubes" );
		
		
		// Last main pack, float 5.0, with a single level; the sudden-death generator never reads
		// it.
		levelPack = new CLevelPackDefinition( 5.0f );
		s_LevelDefinitions.Add( "7 tubes", levelPack );

		// All seven name slots are used, so no string.Empty padding remains and the first int is
		// 7.
		level = new CLevelDefinition( 7, 3.0f, "stripes", "hot", "game", "music", "meat", "air", "attack",
			-1, -1 );
		level.SetSplitCount(6);
		level.SetSwapCount(1);
		level.SetBlackoutCount(1);
		level.SetSpeedCount(1);
		level.SetSandstormCount(1);
		level.SetEarthquakeCount(1);
		// "--menu--" closes the main chain instead of naming another pack.
		levelPack.AddLevel( level, "--menu--" );

		
		/// kids (2 tubes)
		
		levelPack = new CLevelPackDefinition( 0.0f );
		// Kids packs use their own keys, so they never collide with the main packs of the same
		// tube count.
		s_LevelDefinitions.Add( "kids 2 tubes", levelPack );
		
		// Kids levels call no setters at all; they use only constructor values, with 15 as the
		// next-to-last int on this first level and 20 on every later one.
		level = new CLevelDefinition( 2, 4.0f, "red", "blue", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 15, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "orange", "green", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "brown", "yellow", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "colorful", "black", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "one", "two", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "drink", "food", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "winter", "summer", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "animal", "plant", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "paper", "metal", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "glass", "plastic", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "stone", "wood", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "circle", "squared", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "transport", "animal", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "hot", "cold", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "fruit", "school", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "music", "sport", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		// "living" and "things" are two separate names here, filling the two slots.
		level = new CLevelDefinition( 2, 4.0f, "living", "things", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "dress", "machine", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "loud", "silent", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 2, 4.0f, "play", "sweet", string.Empty,
			string.Empty, string.Empty, string.Empty, string.Empty, 20, -1 );
		// Twentieth and last kids 2-tube level; it points at "kids 3 tubes", which must match the
		// key added next.
		levelPack.AddLevel( level, "kids 3 tubes" );


		/// kids (3 tubes)

		levelPack = new CLevelPackDefinition( 1.0f );
		// Second kids pack, float 1.0 as in "3 tubes".
		s_LevelDefinitions.Add( "kids 3 tubes", levelPack );

		// Three names with float 4.0, unlike the 3.5 used by the main "3 tubes" pack.
		level = new CLevelDefinition( 3, 4.0f, "black", "red", "blue", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "yellow", "brown", "green", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "glass", "metal", "wood", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "rounded", "sharp", "squared", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "car", "plane", "ship", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
	    level = new CLevelDefinition( 3, 4.0f, "meat", "sweet", "vegetable", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
        level = new CLevelDefinition( 3, 4.0f, "forest", "city", "beach", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "feet", "hand", "head", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
        level = new CLevelDefinition( 3, 4.0f, "kids' room", "kitchen", "living room", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		levelPack.AddLevel( level, string.Empty );
		
		level = new CLevelDefinition( 3, 4.0f, "flower", "game", "vehicle", string.Empty,
			string.Empty, string.Empty, string.Empty, 20, -1 );
		// Closes the kids chain with "--menu--".
		levelPack.AddLevel( level, "--menu--" );


		// Set last, so the flag is true only if every Add above succeeded; if one throws, the flag
		// stays false.
		s_Inited = true;
	}
	
	/// <summary>
	/// Rebuilds the "SuddenDeath" pack from five random picks, one from each of "2 tubes" to "6
	/// tubes" in that order; it can be called many times, and each call replaces the previous pack.
	/// It needs Init first, or the indexer lookups throw KeyNotFoundException.
	/// </summary>
	public static void GenerateSuddenDeathLevelPack()
	{
		// This key is later read through GetLevelPackDefinition and GetLevelDefinition like any
		// other pack name.
		string suddenDeathPackName = "SuddenDeath";
		// Removing the old entry first keeps the final Add from throwing ArgumentException on a
		// repeat call.
		if ( s_LevelDefinitions.ContainsKey( suddenDeathPackName ) )
		{
			s_LevelDefinitions.Remove( suddenDeathPackName );
		}
		
		CLevelPackDefinition levelPackDef;
		int levelIdx;
		/// generate a level pack from 5 random levels with items
		
		CLevelPackDefinition suddenDeathLevelPack = new CLevelPackDefinition( 0.0f );
		
		// The indexer throws KeyNotFoundException here if Init has not filled the dictionary.
		levelPackDef = s_LevelDefinitions["2 tubes"];
		// UnityEngine.Random.Range with int arguments excludes the upper bound, so a ten-level
		// pack gives an index from 0 to 9.
		levelIdx = Random.Range( 0, levelPackDef.GetLevelsCount() );
		// GetCopy is used on the stored level before it goes into the new pack, so the
		// sudden-death pack is not handed the registry's own level object.
		suddenDeathLevelPack.AddLevel( levelPackDef.GetLevel( levelIdx ).GetCopy(), string.Empty );
		// The level number is the index plus one, matching the 1-based numbers GetLevelDefinition
		// takes; the last argument is this pick's position in the new pack. Example: index 6 is
		// sent as level 7, position 1.
		CItemsDB.SetItemsForSuddenDeath( "2 tubes", levelIdx + 1, 1 );
		
		levelPackDef = s_LevelDefinitions["3 tubes"];
		levelIdx = Random.Range( 0, levelPackDef.GetLevelsCount() );
		suddenDeathLevelPack.AddLevel( levelPackDef.GetLevel( levelIdx ).GetCopy(), string.Empty );
		// Same steps for "3 tubes"; this pick is reported as position 2, and so on up to 5.
		CItemsDB.SetItemsForSuddenDeath( "3 tubes", levelIdx + 1, 2 );
		
		levelPackDef = s_LevelDefinitions["4 tubes"];
		levelIdx = Random.Range( 0, levelPackDef.GetLevelsCount() );
		suddenDeathLevelPack.AddLevel( levelPackDef.GetLevel( levelIdx ).GetCopy(), string.Empty );
		CItemsDB.SetItemsForSuddenDeath( "4 tubes", levelIdx + 1, 3 );
		
		levelPackDef = s_LevelDefinitions["5 tubes"];
		levelIdx = Random.Range( 0, levelPackDef.GetLevelsCount() );
		suddenDeathLevelPack.AddLevel( levelPackDef.GetLevel( levelIdx ).GetCopy(), string.Empty );
		CItemsDB.SetItemsForSuddenDeath( "5 tubes", levelIdx + 1, 4 );
		
		levelPackDef = s_LevelDefinitions["6 tubes"];
		levelIdx = Random.Range( 0, levelPackDef.GetLevelsCount() );
		// The fifth and last level passes "--menu--", in the same way the fixed packs mark their
		// final level.
		suddenDeathLevelPack.AddLevel( levelPackDef.GetLevel( levelIdx ).GetCopy(), "--menu--" );
		CItemsDB.SetItemsForSuddenDeath( "6 tubes", levelIdx + 1, 5 );
		
		// The new pack is stored only after all five levels are added, so a failed lookup above
		// leaves no "SuddenDeath" entry behind.
		s_LevelDefinitions.Add( suddenDeathPackName, suddenDeathLevelPack );
	}
	
	/// <summary>
	/// Takes a 1-based level number and returns GetLevel(lvl - 1) from the named pack; for example
	/// lvl 1 reads index 0 and lvl 10 reads index 9.
	/// </summary>
	public static CLevelDefinition GetLevelDefinition( string levelPackName, int lvl )
	{
		CLevelDefinition ld = null;
		// The indexer throws KeyNotFoundException for a name that was never added, so this
		// comparison is reached only for existing keys and returns null only if a key is stored
		// with a null pack.
		if ( s_LevelDefinitions[levelPackName] != null )
		{
			// What happens for lvl 0 or a number past the pack's size depends on GetLevel; this
			// method applies no range check of its own.
			ld = s_LevelDefinitions[levelPackName].GetLevel( lvl - 1 );
		}
		
		return ld;
	}
	
	/// <summary>
	/// Returns the pack stored under the exact name; "SuddenDeath" is present only after
	/// GenerateSuddenDeathLevelPack has run.
	/// </summary>
	public static CLevelPackDefinition GetLevelPackDefinition( string levelPackName )
	{
		// The Dictionary indexer throws KeyNotFoundException when the name is missing, instead of
		// returning null.
		return s_LevelDefinitions[levelPackName];
	}
}

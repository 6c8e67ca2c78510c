/*
 * Loads the text, item and level tables, then gathers every text id the code names: all ETexts
 * values, the public fields of ETextIDs and TEXT, a fixed list, and the compliments after the
 * first. For each language it checks that every id and every pipe item type in eight level packs
 * resolves to non-empty text. The active language is restored at the end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

/// <summary>
/// The shipped text table has every text the code asks for, in all five languages.
/// </summary>
public class TextTableTests
{
	[Fact]
	public void EveryPipeLabelAndNamedIdHasAllFiveLanguages()
	{
		CTextDB.Init();
		CItemsDB.Init();
		CLevelDefinitions.Init();
		List<int> ids = new List<int>();
		foreach (ETexts id in Enum.GetValues(typeof(ETexts)))
		{
			ids.Add((int)id);
		}
		foreach (Type t in new Type[] { typeof(ETextIDs), typeof(TEXT) })
		{
			foreach (FieldInfo f in t.GetFields())
			{
				// GetValue(null) reads static fields, and the cast expects each of them to hold an
				// int.
				ids.Add((int)f.GetValue(null));
			}
		}
		ids.AddRange(new int[] { 101, 102, 115, 201, 202, 203, 317, 601, 602, 611, 1201, 1206, 1318, 1322 });
		// Adds the four ids after ID_FIRST_COMPLIMENT.
		for (int i = 1; i < 5; i++)
		{
			ids.Add(ETextIDs.ID_FIRST_COMPLIMENT + i);
		}
		// The saved language is restored in finally, so a failed assertion does not leave a
		// different language active for later tests.
		ETextLanguage saved = CTextDB.GetActLanguage();
		try
		{
			// Runs from ENGLISH up to but not including COUNT, which relies on the languages being
			// numbered in sequence.
			for (ETextLanguage lang = ETextLanguage.ENGLISH; lang < ETextLanguage.COUNT; lang++)
			{
				CTextDB.SetActLanguage(lang);
				foreach (int id in ids)
				{
					Assert.False(string.IsNullOrEmpty(CTextDB.GetTextByID(id)), "id " + id + " in " + lang);
				}
				foreach (string pack in new string[] { "2 tubes", "3 tubes", "4 tubes", "5 tubes", "6 tubes", "7 tubes", "kids 2 tubes", "kids 3 tubes" })
				{
					CLevelPackDefinition def = CLevelDefinitions.GetLevelPackDefinition(pack);
					for (int level = 0; level < def.GetLevelsCount(); level++)
					{
						CLevelDefinition l = def.GetLevel(level);
						for (int pipe = 0; pipe < l.GetPipesCount(); pipe++)
						{
							// Pipe labels are looked up through the item type's English keyword,
							// not by id.
							Assert.False(string.IsNullOrEmpty(CTextDB.GetTextByEnglishKeyword(l.GetItemType(pipe))), pack + " " + l.GetItemType(pipe) + " in " + lang);
						}
					}
				}
			}
			// Columns are read in the language order: German is the second text column.
			CTextDB.SetActLanguage(ETextLanguage.GERMAN);
			Assert.Equal("rot", CTextDB.GetTextByEnglishKeyword("red"));
			Assert.Equal("Verdiente Münzen", CTextDB.GetTextByID((int)ETexts.COINS_GAINED));
		}
		finally
		{
			CTextDB.SetActLanguage(saved);
		}
	}
}

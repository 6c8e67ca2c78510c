/*
 * Loads a tab-separated text table from the "Sortie texts" resource into a dictionary of
 * per-language strings and serves them in the active language. Init picks the language once, from
 * PlayerPrefs or else from the system language, then parses the table; lookups made before Init
 * find no dictionary. The tk2dTextMesh helpers lay out text, measure its width with GetBounds and
 * rescale it, so translated strings fit the room the English one takes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public static class CTextDB {
	private const string c_ActLanguageRegName = "Language settings";

	private static ETextLanguage 							s_ActLanguage;

	private static Dictionary<int, TTextItem> s_TextDictionary;
	
	private static bool s_Inited = false;
  
	public static void Init() {
		// Repeated calls do nothing, so the table is parsed only once per run.
		if ( s_Inited ) {
			return;
		}

		//find out language
		if ( !PlayerPrefs.HasKey(c_ActLanguageRegName) ) {
			// Unsupported system languages fall back to English, and the choice is stored so later
			// runs skip detection.
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
					s_ActLanguage = ETextLanguage.ENGLISH;
					break;
				case SystemLanguage.German:
					s_ActLanguage = ETextLanguage.GERMAN;
					break;
				case SystemLanguage.French:
					s_ActLanguage = ETextLanguage.FRENCH;
					break;
				case SystemLanguage.Spanish:
					s_ActLanguage = ETextLanguage.SPANISH;
					break;
				case SystemLanguage.Portuguese:
					s_ActLanguage = ETextLanguage.PORTUGUESE;
					break;
				default:
					s_ActLanguage	= ETextLanguage.ENGLISH;
					break;
			}
			PlayerPrefs.SetInt( c_ActLanguageRegName, (int)s_ActLanguage );
		}
		else {
			s_ActLanguage = (ETextLanguage)PlayerPrefs.GetInt(c_ActLanguageRegName);
		}

		LoadData();

		s_Inited = true;
	}

	public static void SetActLanguage(ETextLanguage lang) {
		// Only the index changes; the table already holds every language, so no reload is needed.
		s_ActLanguage = lang;
		PlayerPrefs.SetInt( c_ActLanguageRegName, (int)s_ActLanguage );
	}

	public static ETextLanguage GetActLanguage() { return s_ActLanguage; }

  public static string GetTextByID( int id ) {
    if ( !s_TextDictionary.ContainsKey(id) ) {
			Debug.LogError("TextDB::GetTextByID - Unknown text id(" + id + ")");
			return string.Empty;
    }
		TTextItem item = s_TextDictionary[id];
    // The enum value is used directly as the array index, so ETextLanguage's integer values must
    // match the column order 0 to 4 set in AddVectorText and AddBitmapText.
    return item.TextStrings[(int)s_ActLanguage];
  }

	public static string GetTextByEnglishKeyword( string englishKey ) {
		// Does a linear, case-insensitive match on the English column. If several entries share
		// that text, whichever the dictionary enumerates first wins.
		foreach( KeyValuePair<int, TTextItem> pair in s_TextDictionary) {
			TTextItem item = pair.Value;
			if ( item.TextStrings[(int)ETextLanguage.ENGLISH].ToLower() == englishKey.ToLower() ) {
				return item.TextStrings[(int)s_ActLanguage];
			}
		}

		Debug.LogError("TextDB::GetTextByEnglishKeyword - Unknown englishKey. - \"" + englishKey + "\"");
		return string.Empty;
	}

	//searches only text ids from 200 up
	public static string GetTextByEnglishKeyword( string englishKey, ETextLanguage language ) {
		foreach( KeyValuePair<int, TTextItem> pair in s_TextDictionary) {
			// Entries with ids below 200 are skipped, so their English text never matches here.
			if ( pair.Key < 200 ) {
				continue;
			}
			TTextItem item = pair.Value;
			if ( item.TextStrings[(int)ETextLanguage.ENGLISH].ToLower() == englishKey.ToLower() ) {
				return item.TextStrings[(int)language];
			}
		}

		Debug.LogError("TextDB::GetTextByEnglishKeyword - Unknown englishKey. - \"" + englishKey + "\"");
		return string.Empty;
	}


  private static void AddVectorText(
		int id,
    string english, 
		string german, 
		string french, 
		string spanish, 
		string portuguese) {
    TTextItem ti = new TTextItem();
    ti.TextType = ETextType.VECTOR;
    // Five slots, in the order English, German, French, Spanish, Portuguese.
    ti.TextStrings = new string[5];

    ti.TextStrings[0] = english;
    ti.TextStrings[1] = german;
    ti.TextStrings[2] = french;
    ti.TextStrings[3] = spanish;
		ti.TextStrings[4] = portuguese;

    // Dictionary.Add throws on a duplicate id, so each id may appear only once in the table.
    s_TextDictionary.Add(id, ti);
  }

  private static void LoadData()
  {
    char[] seps = {'\t'};

		TextAsset ta = Resources.Load("Sortie texts") as TextAsset;

    s_TextDictionary = new Dictionary<int, TTextItem>();

    string s;
    StringReader tr1 = new StringReader(ta.text);
    while((s = tr1.ReadLine()) != null)
    {
      //normal paragraph
      s = s.Replace("\\n", "\n");

      string[] strings = s.Split(seps);
      if (strings.Length == 0)
      {
        continue;
      }

			int id;
			try {
				// Lines whose first column is not an integer, such as a header row, are skipped
				// here.
				id = Convert.ToInt32(strings[0]);
			}
			catch (FormatException)
			{
				continue;
			}

			// Column 1 chooses the type, case-insensitively, and any value other than bitmap gives
			// a vector entry. Seven columns are indexed (id, type and five languages), so a
			// numbered line with fewer columns throws IndexOutOfRangeException.
			if ( strings[1].ToLower() == "bitmap" ) {
				AddBitmapText( id, strings[2], strings[3], strings[4], strings[5], strings[6] );
			}
			else {
				AddVectorText( id, strings[2], strings[3], strings[4], strings[5], strings[6] );
			}
    }
  }

  private static void AddBitmapText(
		int id,
    string english,
		string german, 
		string french, 
		string spanish, 
		string portuguese) {
    TTextItem ti = new TTextItem();
    ti.TextType = ETextType.BITMAP;
    ti.TextStrings = new string[5];

    ti.TextStrings[0] = english;
		ti.TextStrings[1] = german;
		ti.TextStrings[2] = french;
		ti.TextStrings[3] = spanish;
		ti.TextStrings[4] = portuguese;

    s_TextDictionary.Add(id, ti);
  }

	public static void SetAndScaleText(tk2dTextMesh textMesh, int id, float baseSize) {
    if ( !s_TextDictionary.ContainsKey(id) ) {
			Debug.LogError("TextDB::GetTextByID - Unknown text id(" + id + ")");
      return;
    }
    TTextItem ti = s_TextDictionary[id];
		// English is laid out first at baseSize to measure the width the layout was made for.
		string s = ti.TextStrings[(int)ETextLanguage.ENGLISH];

		textMesh.text = s;
		textMesh.scale = new Vector3(baseSize, baseSize, 1.0f);
		textMesh.Commit();

		if (s_ActLanguage != ETextLanguage.ENGLISH ) {
			Bounds boundsEnglish = textMesh.GetBounds( true );
			
			s = ti.TextStrings[(int)s_ActLanguage];
			textMesh.text = s;
			textMesh.Commit();

			Bounds boundsAct = textMesh.GetBounds( true );
			// Only a wider translation is shrunk, in proportion: with English 100 wide, German 125
			// wide and baseSize 1, the scale becomes 0.8. Narrower translations keep baseSize.
			if ( boundsEnglish.size.x < boundsAct.size.x) {
				float scale = baseSize * boundsEnglish.size.x / boundsAct.size.x;
				textMesh.scale = new Vector3(scale, scale, 1.0f);
				textMesh.Commit();
			}
		}
  }

	public static void ScaleTextToWidth(tk2dTextMesh textMesh, float width) {
		Bounds sizeText = textMesh.GetBounds( true );
		// Scales both axes so the current width becomes width; for example, width 200 at scale 1
		// with a target of 100 gives scale 0.5.
		textMesh.scale = textMesh.scale * width / sizeText.size.x;
		textMesh.Commit();
	}
	public static void ScaleTextToWidth(tk2dTextMesh textMesh, float width, float baseSize) {
		//restarting scale to base
		textMesh.scale = new Vector3(baseSize, baseSize, 1);
		textMesh.Commit();

		Bounds sizeText = textMesh.GetBounds( true );
		if ( sizeText.size.x > width ) {
			float scale = baseSize * width / sizeText.size.x;
			textMesh.scale = new Vector3(scale, scale, 1);
			textMesh.Commit();
		}
	}
	public static void ScaleText(tk2dTextMesh scaled, tk2dTextMesh source) {
		Bounds sizeScaled = scaled.GetBounds( true );
		Bounds sizeSource = source.GetBounds( true );
		// This is the ratio of the source width to this mesh's width. A zero-width source gives 0,
		// which the check below skips.
		float scale = sizeSource.size.x / sizeScaled.size.x;
		if ( scale > 0.0f ) {
			scaled.scale = new Vector3(scaled.scale.x * scale, scaled.scale.y * scale, 1);
			scaled.Commit();
		}
	}

	public static void ScaleTextBg(tk2dTextMesh textMesh, tk2dSprite textBg, float left, float right, bool alignLeft = false) {
		Bounds bounds = textMesh.GetBounds(true);
		// The background width covers the text plus both margins, divided by 512 and multiplied by
		// the sprite scale setting; height and depth are kept.
		textBg.scale = new Vector3((left + bounds.size.x + right) / 512.0f * CGameSettings.GetSpriteScale(), textBg.scale.y, textBg.scale.z);
		// Shifts the background by half of (right margin minus left margin minus text width): left
		// 10, right 20 and text 100 give x 45, or -45 when alignLeft is set.
		textBg.transform.localPosition = new Vector3((right - left - bounds.size.x) * (alignLeft ? 0.5f : -0.5f), textBg.transform.localPosition.y, textBg.transform.localPosition.z);
	}
	
	public static float GetTextWidth(tk2dTextMesh textMesh) {
		Bounds boundsText = textMesh.GetBounds( true );
		return boundsText.size.x;
	}

	private struct TTextItem {
		public ETextType TextType;
		public string[] TextStrings;
	}
}

/*
 * Loads per-language string tables from Localization.plist in streaming assets when the lazily
 * created singleton is first used, then looks keys up in the table for the user's language, which
 * is kept in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;

public class LanguageManager {
	public event Action OnChangeLanguage;

	Hashtable dictionaryWithLanguages = new Hashtable ();

	protected LanguageManager() {
		LoadLanguageDictionary ();
	}

	static LanguageManager _instance = null;
	public static LanguageManager Instance
	{
		get { return _instance ?? ( _instance = new LanguageManager() ); }
	}

	public SystemLanguage UserLanguage {
		// Until a choice is stored, this returns the device language; the enum is saved as its
		// integer value.
		get { return (SystemLanguage)PlayerPrefs.GetInt("UserLanguage", (int)Application.systemLanguage); }
		set {
			// Setting the current language again writes nothing and raises no OnChangeLanguage
			// event.
			if (UserLanguage != value) {
				PlayerPrefs.SetInt("UserLanguage", (int)value);
				if( OnChangeLanguage != null ) { OnChangeLanguage(); }
			}
		}
	}

	public string LocalizableString( string key ) {
		Hashtable dictionary;
		switch (UserLanguage) {
		case SystemLanguage.Romanian:	
			dictionary = dictionaryWithLanguages["Romanian"] as Hashtable;
			break;		
		case SystemLanguage.English:
			dictionary = dictionaryWithLanguages["English"] as Hashtable;
			break;
		case SystemLanguage.German:
			dictionary = dictionaryWithLanguages["German"] as Hashtable;
			break;
		case SystemLanguage.Spanish:
			dictionary = dictionaryWithLanguages["Spanish"] as Hashtable;
			break;
		// Languages without their own table, such as French, fall back to English.
		default:
			dictionary = dictionaryWithLanguages["English"] as Hashtable;
			break;

		}
		// A missing key or table yields an empty string rather than null.
		return dictionary != null && dictionary.ContainsKey(key) ? dictionary[key].ToString() : String.Empty;
	}

	void LoadLanguageDictionary() {
		IEnumerable dictionary = this.dictionaryWithLanguages;
		string path = Application.streamingAssetsPath + "/Localization.plist";
		if( !PListManager.ParsePListFile(path, ref dictionary) ) {
			Debug.Log( "Cant parse resource with adress" + path);
			// The empty table stays in place, so every lookup yields an empty string.
			return;
		}
		this.dictionaryWithLanguages = dictionary as Hashtable;
	}
}

using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Localisation : MonoBehaviour {

	//Create a manager class which we then call a method 'GetLocalisedString(KEY)' and returns the correct value for us to use.
	//This then gets used in a generic text label along with the key to it.
	//This then gets dynamically changed if the user changes their language.

	Dictionary<string, string> currentLanguageValues;

	void Awake() {
		//Get manager
		LanguageManager languageManager = LanguageManager.Instance;
		
		//Change language
		languageManager.OnChangeLanguage += OnChangeLanguage;

		//Attempt to find our custom set language first
		string savedLanguage = PlayerPrefs.GetString("Language");
		// An empty saved value means no choice was made, so the device language is tried next.
		if (savedLanguage.Length > 0) {
			languageManager.ChangeLanguage (savedLanguage);
		} else {
			//Find the system's language. If not in volume default to English. Could default to most common language for volume if we want.
			string deviceLanguage = languageManager.GetSupportedSystemLanguageCode();
			if (languageManager.IsLanguageSupported(deviceLanguage)) {
				languageManager.ChangeLanguage (deviceLanguage);
			} else {
				languageManager.ChangeLanguage (languageManager.defaultLanguage);
			}
		}
	}

	void OnDestroy() {
		// The manager may already be destroyed on shutdown.
		if (LanguageManager.HasInstance) {	//Without this it's giving error of object not found on close. Don't care but annoying.
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}

	void OnChangeLanguage(LanguageManager thisLanguageManager) {
		//Shortcut to the list of values
		currentLanguageValues = thisLanguageManager.RawTextDatabase;
	}

	/// <summary>
	/// A key missing from the database throws KeyNotFoundException.
	/// </summary>
	public string GetLocalisedString(string key) {
		return currentLanguageValues [key];
	}
}

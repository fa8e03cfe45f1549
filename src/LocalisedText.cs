using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

[RequireComponent (typeof (Text))]
public class LocalisedText : MonoBehaviour {
	public string localisationKey;      //Key in the csv file
	public string translatedString;

	Text text;

	// Use this for initialization
	void Start () {
		//Get text component on this game object
		text = GetComponent<Text> ();

		//Change language when it changes, we then call OnChangeLanguage
		LanguageManager languageManager = LanguageManager.Instance;
		languageManager.OnChangeLanguage += OnChangeLanguage;

		//Update the text component now to change it to our set language.
		OnChangeLanguage (languageManager);
	}

	void OnDestroy () {
		// The manager may already be destroyed on shutdown.
		if (LanguageManager.HasInstance) {
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}

	/// <summary>
	/// Other components read translatedString every frame as the label prefix.
	/// </summary>
	void OnChangeLanguage(LanguageManager thisLanguageManager) {
		//Retrieve string then change text displayed on the object
		translatedString = LanguageManager.Instance.GetTextValue (localisationKey);
		text.text = translatedString;
	}
}

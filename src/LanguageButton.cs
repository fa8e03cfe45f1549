using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LanguageButton : MonoBehaviour {

	public Text text;
	public string languageCode;

	public void ChangeLanguage() {
		//Switch to the language we want
		LanguageManager languageManager = LanguageManager.Instance;
		// Unsupported codes are ignored and not saved, so an invalid choice never sticks in
		// PlayerPrefs.
		if (languageManager.IsLanguageSupported (languageCode)) {
			languageManager.ChangeLanguage (languageCode);

			//Set the language
			PlayerPrefs.SetString ("Language", languageCode);
		}
	}
}

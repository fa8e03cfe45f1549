using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class ShowAvailableLanguages : MonoBehaviour {

	List<SmartCultureInfo> availableLanguages;
	public GameObject buttonPrefab;

	// Use this for initialization
	void Start () {
		//Get the language manager
		LanguageManager languageManager = LanguageManager.Instance;

		//Get available languages
		availableLanguages = languageManager.GetSupportedLanguages();

		//Go through each available languages and create a button with the information on the button saved
		//Needs to be set as child and scale is buggy.
		for (int i = 0; i < availableLanguages.Count; i++) {
			GameObject tempButton = Instantiate (buttonPrefab);
			// worldPositionStays is true, so the layout parent's scale is applied and must be
			// reset below.
			tempButton.transform.SetParent (transform, true);
			tempButton.GetComponent<LanguageButton> ().text.text = availableLanguages [i].nativeName;
			tempButton.GetComponent<LanguageButton> ().languageCode = availableLanguages [i].languageCode;
			// Resets the scale the reparenting changed.
			tempButton.transform.localScale = new Vector3 (1, 1, 1);
		}
	}
}

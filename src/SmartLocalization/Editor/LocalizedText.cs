using UnityEngine;
using UnityEngine.UI;
namespace SmartLocalization.Editor {
	/// <summary>
	/// Localized text component for localizing text mesh components.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour {
		
		
		/// <summary>
		/// The localized key.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";
		
		/// <summary>
		/// The text object to localize.
		/// </summary>
		private Text textObject;
		
		
		/// <summary>
		/// Called when the behaviour starts.
		/// Hooks up the OnChangeLanguage event to the LanguageManager and initializes this components text value.
		/// </summary>
		private void Start () {
			// Assign the text object
			textObject = GetComponent<Text>();
			
			// Grab the LanguageManager instance
			LanguageManager languageManager = LanguageManager.Instance;
			
			// Hook up the OnChangeLanguage event to get notifications whenever the user switches language
			languageManager.OnChangeLanguage += OnChangeLanguage;
			
			// Initialize the text to the current language
			OnChangeLanguage(languageManager);
		}
		
		
		/// <summary>
		/// Called when the object is destroyed.
		/// Remove the OnChangeLanguage function from the LanguageManagers OnChangeLanguage event.
		/// </summary>
		private void OnDestroy () {
			// Checks HasInstance before unsubscribing, so that no LanguageManager has to be
			// reached through Instance when none exists, for example while the scene is shutting
			// down.
			if(LanguageManager.HasInstance) {
				// Unsubscribing stops the manager from calling back into this destroyed component
				// on the next language change.
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		
		/// <summary>
		/// Notification for whenever the current language changes. Updates the current text.
		/// </summary>
		/// <param name='languageManager'>
		/// Language manager.
		/// </param>
		private void OnChangeLanguage(LanguageManager languageManager) {
			
			// Set the text on the text component
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
		
	}
}

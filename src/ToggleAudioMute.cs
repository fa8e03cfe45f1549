using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Toggle))]
public class ToggleAudioMute : MonoBehaviour {
	bool muteAudio;
	/// <summary>
	/// Looks the component up on every access. RequireComponent guarantees that it exists.
	/// </summary>
	private UnityEngine.UI.Toggle toggle { get { return GetComponent<UnityEngine.UI.Toggle>(); } }

	// Use this for initialization
	void Awake () {
		// Get the saved audio setting to see if we've muted or not.
		bool muteAudio = (PlayerPrefs.GetInt("SettingsMuteAudio") == 1) ? true : false;
		
		// If we have mute enabled, set the toggle
		if (muteAudio) {
			// Setting isOn fires the toggle's onValueChanged, so any handler bound to it runs
			// here.
			toggle.isOn = true;
		}
	}
	
	public void ToggleAudio() {
		// Toggle the settings here.
		muteAudio = !muteAudio;
		
		// Apply the values.
		SetAudioListenerVolume ();
		
		// Save our settings for next time.
		PlayerPrefs.SetInt ("SettingsMuteAudio", (muteAudio?1:0)); 
	}
	
	// Checks the player prefs what settings we have, and then sets the audio to mute.
	void SetAudioListenerVolume() {

		// Apply to mute
		if (muteAudio) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
		}
	}
}

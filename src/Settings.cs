using UnityEngine;

public class Settings : MonoBehaviour {
	bool muteAudio;

	// Use this for initialization
	void Start () {
		// Set the default to not being muted
		muteAudio = false;
		
		// Get the saved audio setting to see if we've muted or not.
		int muteAudioState = PlayerPrefs.GetInt("SettingsMuteAudio");
		// Only a stored 1 mutes. A missing key reads 0, which means unmuted.
		if (muteAudioState == 1) {
			muteAudio = true;
			AudioListener.volume = 0;
		}
		
		SetAudioListenerVolume ();
	}

	public void ToggleAudio() {
		// Toggle the settings here.
		muteAudio = !muteAudio;
		
		// Apply the values.
		SetAudioListenerVolume ();

		// Save our settings for next time.
		PlayerPrefs.SetInt ("SettingsMuteAudio", System.Convert.ToInt32(muteAudio));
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

using UnityEngine;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {

    public Toggle toggle;
	private AudioSource audioSource;
	private bool muteMusic;

	void Awake ()
	{
        //getting AudioSource on Scenemanager
        audioSource = GetComponent <AudioSource>();

		//Check for last muted setting
		bool mute = PlayerPrefs.GetInt ("SettingsMuteMusic") == 1 ? true : false;
		if (mute) {
			//Apply settings manually as toggles don't fire off on start
			audioSource.mute = true;
			toggle.isOn = true;
		}
	}

	public void ToggleMusic () {
        // The saved value tracks this flag, not the toggle, so the two can disagree after a load
        // with mute on.
        muteMusic = !muteMusic;
		if (audioSource) {
			if (muteMusic) {
				audioSource.mute = true;
			} else {
				audioSource.mute = false;
			}
		}
		PlayerPrefs.SetInt ("SettingsMuteMusic", muteMusic ? 1 : 0);
	}
}

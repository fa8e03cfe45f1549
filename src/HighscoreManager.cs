/*
 * Redraws a static high score each frame, labelled by this object's LocalisedText.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreManager : MonoBehaviour {

	public static int highscore;

	private Text text;

	void Awake () {
		text = GetComponent<Text>();
		// Static, so reset on each Awake.
		highscore = 0;
	}

	// Update is called once per frame
	void Update () {
		text.text = GetComponent<LocalisedText>().translatedString + ": " + highscore;
	}
}

/*
 * Shows the static score, which GameController resets and compares against the target, on this
 * Text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public static int score;

	private Text text;

	void Awake () {
		text = GetComponent<Text>();
		score = 0;
	}

	// Update is called once per frame
	void Update () {
		text.text = GetComponent<LocalisedText>().translatedString + ": " + score;
	}
}

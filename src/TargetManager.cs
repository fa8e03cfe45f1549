/*
 * Displays the static target score each frame; GameController sets it per round and checks the
 * score against it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetManager : MonoBehaviour {

	public static int targetScore;

	private Text text;

	void Awake () {
		text = GetComponent<Text>();
		targetScore = 0;
	}

	// Update is called once per frame
	void Update () {
		text.text = GetComponent<LocalisedText>().translatedString + ": " + targetScore;
	}
}

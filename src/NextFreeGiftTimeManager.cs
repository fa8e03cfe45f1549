/*
 * Counts a static free-gift wait down in seconds and displays it with a translated label.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextFreeGiftTimeManager : MonoBehaviour {

	public static float time;
	Text text;

	void Awake() {
		text = GetComponent<Text> ();
		time = 0;
	}

	// Update is called once per frame
	void Update () {
		if (time > 0) {
			time = time - Time.deltaTime;
		}
		// The cast truncates, so 59.9 seconds shows as 59.
		text.text = GetComponent<LocalisedText>().translatedString + ": " + FreeGift.ConvertTimestampToString((int)time);
	}
}

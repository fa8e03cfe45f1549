using UnityEngine;
using UnityEngine.UI;

public class PointsPopup : MonoBehaviour {
	public int points;
	public string textPrefix;
	public string textSuffix;
	public Vector3 position;

	Color textColor = Color.white;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 0.5 local units per frame, so the rise speed depends on frame rate.
		Vector3 localPosition = transform.localPosition;
		localPosition.y = localPosition.y + 0.5f;
		transform.localPosition = localPosition;
	}

	public void SetupPopup() {
		RectTransform rt = gameObject.GetComponent<RectTransform>();

		// Apply this panel to the UI layer
		gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
		
		// Setup the amounts
		string amount = string.Empty;
		if (points < 0) {
			textColor = Color.red;
		}
		// Zero points shows only the prefix and suffix, with no number.
		if (points != 0) {
			amount = points.ToString();
		}
		
		string text = textPrefix + " " + amount + " " + textSuffix;
		gameObject.GetComponent<Text>().text = text;
		gameObject.GetComponent<Text>().color = textColor;

		// Set after parenting, and in world space.
		rt.transform.position = position;
		
		// Set the animation going.
		gameObject.GetComponent<Animator>().SetTrigger("Show");
	}

	public void KillSelf() {
		Destroy (gameObject);
	}
	
}

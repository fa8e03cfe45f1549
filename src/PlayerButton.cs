/*
 * Holds inspector-set references to a button and its icon image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerButton : MonoBehaviour {

	public Button button;
	public Image icon;
}

/*
 * Holds references to an image and a text label; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class WonItem : MonoBehaviour {
	public Image image;
	public Text text;
}

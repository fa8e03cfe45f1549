using UnityEngine;

public class TutorialManager : MonoBehaviour {
	Animator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ScrollTutorial() {
		animator.SetTrigger ("Scroll");
		
		// Set a preference that we've seen the actual gameplay tutorial, so we can skip it for future plays.
		Debug.Log ("Setting skip tutorial pref");
		// The pref is written as soon as the scroll starts, before the animation finishes.
		PlayerPrefs.SetInt ("SkipTutorial", 1);
	}
}

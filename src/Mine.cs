using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mine : MonoBehaviour {

	Transform thisTrans;
	Fish fish;

	private float verticalSpeed = 0.2f;

	float verticalTime = 1;

	// Use this for initialization
	void Start () {
		//Get fish script so we can disable the mine when the player catches it.
		fish = GetComponent<Fish>();
		thisTrans = this.gameObject.transform;
		StartCoroutine(Rise ());
	}

	void Update() {
		// Stopping the coroutines halts the bobbing once the mine is caught.
		if (fish.caught) {
			StopAllCoroutines ();
		}
	}

	/// <summary>
	/// Rise and Fall start each other in turn, so the mine bobs about 0.2 units each way, each leg
	/// lasting verticalTime seconds.
	/// </summary>
	private IEnumerator Rise() {
		float t = verticalTime;
		while (t > 0) {
			thisTrans.Translate(thisTrans.up * verticalSpeed * Time.deltaTime);
			t -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		//Change to Fall
		StartCoroutine(Fall());
	}

	private IEnumerator Fall() {
		float t = verticalTime;
		while (t > 0) {
			thisTrans.Translate(-thisTrans.up * verticalSpeed * Time.deltaTime);
			t -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		//Change to Rise
		StartCoroutine(Rise());
	}
}

using UnityEngine;

public class Harpoon : MonoBehaviour {

	public GameObject player;

	/// <summary>
	/// Fish and coins are taken only while the harpoon is FIRED, so an idle or returning harpoon
	/// passes through them.
	/// </summary>
	void OnTriggerEnter2D (Collider2D coll) {
		//If the kraken is not currently taking out the harpoon, then it can activate them again.
		if (!player.GetComponent<PlayerControl>().killBoat) {
			if (coll.gameObject.tag == "Fish") {
				if (player.GetComponent<PlayerControl> ().GetHarpoonStatus () == HarpoonStatus.FIRED) {
					//Catch the fish, fix its position and then attach it to the harpoon.
					Vector3 fishOffset = new Vector3 (0, 0, 0);
					// The caught fish is reparented and fixed 2.5 units along the harpoon's local
					// x.
					fishOffset.x = 2.5f;
					Quaternion fishRotation = coll.gameObject.transform.localRotation;
					// This writes a raw quaternion component, not an Euler angle of 180 degrees.
					fishRotation.z = 180.0f;
					coll.gameObject.transform.parent = this.transform;
					coll.gameObject.transform.localPosition = fishOffset;
					coll.gameObject.transform.localRotation = fishRotation;
					coll.gameObject.GetComponent<Fish> ().FishCaught ();
				}
			} else if (coll.gameObject.tag == "Coin") {
				if (player.GetComponent<PlayerControl> ().GetHarpoonStatus () == HarpoonStatus.FIRED) {
					coll.gameObject.GetComponent<Coin> ().CollectCoins ();
				}
			}
		}
	}
}

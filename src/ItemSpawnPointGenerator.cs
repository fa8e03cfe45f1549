using UnityEngine;

public class ItemSpawnPointGenerator : MonoBehaviour {

	//Decides if the item should flip once the direction has changed or not.
	//Used for fish and mines.
	public bool noFlip;
	public float movementDirection;

	// Use this for initialization
	void Start () {
		Vector3 pos = transform.position;
		// Random.Range accepts reversed bounds, so the height lies between -4.5 and 1.
		pos.y = UnityEngine.Random.Range (1, -4.5f);

		//Decide the movment direction
		movementDirection = UnityEngine.Random.Range(-1f, 1f);

		// Items heading left start at x = -15 and the rest at x = 15, so both start off one edge.
		if (movementDirection < 0) {
			pos.x = -15;
			if (!noFlip) {
				//Flip the sprite if it's going in the other direction
				transform.localRotation = Quaternion.Euler (0f, 180.0f, 0f);
			}
		} else {
			pos.x = 15;
		}

		transform.position = pos;
	}
}

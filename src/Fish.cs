using UnityEngine;

/// <summary>
/// Swims across until caught, then rides the harpoon. Once the harpoon is back its points are
/// scored; a mine ends the game instead. Coins swim with this too.
/// </summary>
public class Fish : MonoBehaviour {
	public int points;
	public float speed = 2.0f;
	public GameObject pointsPopup;
	public bool caught;

	GameController gameController;
	ItemSpawnPointGenerator spawnPoint;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		spawnPoint = GetComponent<ItemSpawnPointGenerator>();
	}

	// Update is called once per frame
	void Update () {
		if (!caught) {
			//Items heading left start on the left edge, so they swim right, and the rest swim left.
			float direction = spawnPoint.movementDirection < 0 ? 1 : -1;
			transform.position += new Vector3(direction * speed * Time.deltaTime, 0, 0);
			//Remove once past the far edge.
			if (transform.position.x * direction > 15) {
				Destroy (gameObject);
			}
		} else if (GetComponent<Mine>() != null) {
			//GameOver waits for an idle harpoon, so keep asking until it takes effect.
			if (gameController.gameState != GameState.GAMEOVER) {
				gameController.GameOver (2);
			}
		} else if (gameController.harpoonIdle) {
			ScoreManager.score += points;
			PointsPopup popup = Instantiate (pointsPopup).GetComponent<PointsPopup>();
			popup.points = points;
			popup.position = transform.position;
			popup.SetupPopup ();
			Destroy (gameObject);
		}
	}

	public void FishCaught() {
		caught = true;
	}
}

using UnityEngine;

/// <summary>
/// Spawns fish and mines while a round is being played.
/// </summary>
public class FishManager : MonoBehaviour {
	public GameObject[] fishPrefabs;		//Fish and mines to pick from.
	public float spawnTime = 2.0f;			//Seconds between spawns.

	GameController gameController;
	float lastSpawnTime;

	// Use this for initialization
	void Start () {
		gameController = GetComponent<GameController>();
	}

	// Update is called once per frame
	void Update () {
		if (gameController.gameState == GameState.PLAYING) {
			lastSpawnTime += Time.deltaTime;
			if (lastSpawnTime > spawnTime) {
				lastSpawnTime = 0;
				//ItemSpawnPointGenerator on the new item places it at an edge.
				Instantiate (fishPrefabs [Random.Range (0, fishPrefabs.Length)]);
			}
		}
	}

	public void InitFish() {
		lastSpawnTime = 0;
	}
}

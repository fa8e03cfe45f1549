using UnityEngine;

/// <summary>
/// A coin in the water; a Fish beside it on the prefab moves it across. A fired harpoon collects it.
/// </summary>
public class Coin : MonoBehaviour {
	public int coins = 10;

	public void CollectCoins() {
		//The store's balance event updates the coin label.
		GameObject.FindWithTag("GameController").GetComponent<GameController>().AddCoins (coins);
		Destroy (gameObject);
	}
}

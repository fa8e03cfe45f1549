using UnityEngine;
using System;

/// <summary>
/// A gift of coins that comes at most once per GiftInterval. The time of the next gift is saved
/// in PlayerPrefs as Unix seconds.
/// </summary>
public class FreeGift : MonoBehaviour {
	private const int GiftCoins = 50;
	private const int GiftInterval = 4 * 60 * 60;

	public void CheckFreeGift() {
		GameController gameController = GetComponent<GameController>();
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		long nextGift;
		//Nothing saved reads as 0, so the first gift is due at once.
		long.TryParse (PlayerPrefs.GetString ("NextFreeGift"), out nextGift);
		if (now >= nextGift) {
			gameController.AddCoins (GiftCoins);
			gameController.freeGiftText.SetActive (true);
			nextGift = now + GiftInterval;
			PlayerPrefs.SetString ("NextFreeGift", nextGift.ToString ());
		} else {
			gameController.freeGiftText.SetActive (false);
		}
		NextFreeGiftTimeManager.time = nextGift - now;
	}

	/// <summary>
	/// Writes seconds as hours:minutes:seconds, such as 3:59:58.
	/// </summary>
	public static string ConvertTimestampToString(int seconds) {
		return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString ("00") + ":" + (seconds % 60).ToString ("00");
	}
}

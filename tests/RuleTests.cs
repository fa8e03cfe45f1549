/*
 * Game-rule tests that drive a live scene with text commands and timed waits, then check game
 * state, UI text, store balances and object positions. Rounds, game-over, popups, spawning, prize
 * draws and language choice are covered.
 */
using System.Globalization;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : SceneTest {
	[Fact]
	public void TargetsGrowBy800Then1600Then2400AndAreCappedAt3000() {
		StartPlaying();
		var targets = Enumerable.Range(0, 5).Select(i => {
			s.game.IncrementRound();
			return TargetManager.targetScore;
		}).ToArray();
		// From the starting target of 800, each round adds 800, 1600, 2400, then the 3000 cap
		// twice. Five increments take the round from 1 to 6.
		Assert.Equal(new[] { 1600, 3200, 5600, 8600, 11600 }, targets);
		Assert.Equal(6, s.game.round);
	}

	[Fact]
	public void GameOverNeedsABoatAndAnIdleHarpoon() {
		// On the title screen the call is ignored.
		s.game.GameOver(1);
		Assert.Equal(GameState.TITLESCREEN, s.game.gameState);
		StartPlaying();
		s.Do("press space");
		// This call is refused while the harpoon launched by space is still out.
		s.game.GameOver(1);
		Assert.Equal(GameState.PLAYING, s.game.gameState);
		// Four seconds lets the harpoon return. Argument 3 then ends the game with neither the
		// time nor the mine panel shown.
		s.Wait(4);
		s.game.GameOver(3);
		Assert.Equal(GameState.GAMEOVER, s.game.gameState);
		Assert.False(s.game.gameOverTime.activeSelf || s.game.gameOverMine.activeSelf);
	}

	[Fact]
	public void NegativePointsShowInRed() {
		PointsPopup popup = UnityEngine.Object.Instantiate(s.fishPrefab.GetComponent<Fish>().pointsPopup).GetComponent<PointsPopup>();
		popup.points = -20;
		popup.SetupPopup();
		Text text = popup.GetComponent<Text>();
		Assert.Equal(("Caught: -20 points", Color.red), (text.text, text.color));
	}

	[Fact]
	public void ItemsSpawnAtAnEdgeAndMinesBobUntilCaught() {
		GameObject[] items = Enumerable.Range(0, 6).Select(i => UnityEngine.Object.Instantiate(s.minePrefab)).ToArray();
		Host.Frame(Scene.FrameTime);
		foreach (GameObject item in items) {
			// Six spawns make both edges likely. Every item must sit near |x| = 15 with y between
			// -4.5 and 1.01.
			Assert.InRange(System.Math.Abs(item.transform.position.x), 14.9f, 15);
			Assert.InRange(item.transform.position.y, -4.5f, 1.01f);
		}
		Assert.Contains(items, i => i.transform.position.x > 0);
		GameObject mine = items[0];
		Vector3 start = mine.transform.position;
		s.Wait(0.5f);
		// Half a second of bobbing lifts the mine by about 0.1.
		Assert.InRange(mine.transform.position.y - start.y, 0.09f, 0.11f);
		mine.GetComponent<Fish>().FishCaught();
		s.Wait(0.5f);
		// Once caught, the mine stays put between two samples.
		float y = mine.transform.position.y;
		s.Wait(0.5f);
		Assert.Equal(y, mine.transform.position.y);
	}

	[Fact]
	public void RandomUnlockDrawsLockedBoatsAndFlagsOnlyNewOnes() {
		// Only the item not yet owned may set the new-boat flag. Owning player2 first also checks
		// it is never granted twice.
		StoreInventory.GiveItem("player2", 1);
		s.Do("prizes");
		while (StoreInventory.GetItemBalance("player3") == 0) {
			Item won = s.playerSelect.UnlockRandomItem();
			Assert.True(won.locked);
			Assert.Equal(won.item_id == "player3", s.playerSelect.newBoatText.activeSelf);
		}
		s.playerSelect.UnlockRandomItem();
		Assert.False(s.playerSelect.newBoatText.activeSelf);
		Assert.Equal(1, StoreInventory.GetItemBalance("player2"));
		s.Do("boats");
		Assert.Equal("3/3", s.playerSelect.unlockedCountText.text);
	}

	[Fact]
	public void LocalisationPicksTheSavedThenTheSystemThenTheDefaultLanguage() {
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			// The Spanish system culture is used while no language is saved.
			CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
			s.Do("restart");
			Assert.Equal("Puntos: 0", Label<ScoreManager>());
			PlayerPrefs.SetString("Language", "en");
			s.Do("restart");
			Assert.Equal("Score: 0", Label<ScoreManager>());
			PlayerPrefs.DeleteAll();
			// After clearing the saved language, an unsupported culture falls back to English.
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			s.Do("restart");
			Assert.Equal("Score: 0", Label<ScoreManager>());
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void LanguageButtonIgnoresAnUnsupportedCode() {
		LanguageButton button = new GameObject("button").AddComponent<LanguageButton>();
		button.languageCode = "xx";
		button.ChangeLanguage();
		// The unsupported code is not saved, and the label stays English.
		Assert.Equal("", PlayerPrefs.GetString("Language"));
		s.Wait(0.1f);
		Assert.Equal("Score: 0", Label<ScoreManager>());
	}
}

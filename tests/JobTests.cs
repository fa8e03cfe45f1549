/*
 * xUnit facts that drive the fishing game's scene frame by frame through Host and check its state
 * by their assertions. Host, Time, Input, PlayerPrefs and the game's score are static, so the
 * assembly attribute turns off parallel runs, and the SceneTest constructor, which xUnit runs for
 * each test on a new instance, clears saved values before building a fresh Scene. The helpers find
 * the boat and single labels among live objects, place a spawned item under the boat, and capture
 * console output so a test can check logged lines. Each JobTests fact follows one feature from
 * input to the values it should leave behind.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene from a fresh start, with nothing saved.
/// </summary>
public abstract class SceneTest {
	protected Scene s;

	/// <summary>
	/// PlayerPrefs lasts for the process, so without DeleteAll a value one test saves, such as
	/// SkipTutorial or CurrentPlayer, would reach the next; it runs before the scene is built.
	/// </summary>
	protected SceneTest() {
		PlayerPrefs.DeleteAll();
		s = new Scene();
	}

	/// <summary>
	/// With SkipTutorial at 1, play goes straight to the countdown, and four seconds cover it: the
	/// tutorial test still finds COUNTDOWN at 3.4 s and PLAYING at 3.6 s.
	/// </summary>
	protected void StartPlaying() {
		PlayerPrefs.SetInt("SkipTutorial", 1);
		s.Do("play");
		s.Wait(4);
	}

	/// <summary>
	/// SingleOrDefault gives null when no boat is found, as after a game over, and throws if two
	/// are.
	/// </summary>
	protected static PlayerControl Boat { get { return Scene.All<PlayerControl>().SingleOrDefault(); } }
	protected static int Coins { get { return StoreInventory.GetItemBalance("fishing_coin_currency"); } }

	/// <summary>
	/// Single throws unless exactly one object of type T is found, and the cast throws for a T that
	/// is not a component.
	/// </summary>
	protected static string Label<T>() {
		return Scene.All<T>().Cast<Component>().Single().GetComponent<Text>().text;
	}

	// Puts an item where the harpoon will meet it, once its spawn point has placed it.
	protected static GameObject Spawn(GameObject prefab, float y) {
		GameObject item = UnityEngine.Object.Instantiate(prefab);
		// A new GameObject joins Host.objects when built, so this frame runs Awake and Start of
		// the clone's scripts; the position is set only afterwards, so it wins over any placement
		// they make.
		Host.Frame(Scene.FrameTime);
		item.transform.position = new Vector3(Boat.transform.position.x, y);
		return item;
	}

	/// <summary>
	/// Debug.Log, and with it Application.OpenURL, writes to the console, so swapping Console.Out
	/// captures the log; the finally restores the old writer even if the action throws.
	/// </summary>
	protected static string Output(Action action) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}

public class JobTests : SceneTest {
	[Fact]
	public void StartsOnTheTitleScreen() {
		Assert.Equal(GameState.TITLESCREEN, s.game.gameState);
		Assert.True(s.title.IsOpen);
		Assert.Contains("title: Version 1.0 | Tap play to go fishing", s.Show());
	}

	[Fact]
	public void PlayShowsTheTutorialOnceThenCountsDownIntoANewGame() {
		// Leftover score and round show that a new game resets them to 0 and round 1.
		ScoreManager.score = 5;
		s.game.round = 3;
		s.Do("play");
		Assert.Equal(GameState.TUTORIAL, s.game.gameState);
		Assert.True(s.tutorial.IsOpen);
		// After next the tutorial is saved as seen, so the second play skips it.
		s.Do("next");
		Assert.Equal(1, PlayerPrefs.GetInt("SkipTutorial"));
		s.Do("play");
		Assert.Equal(GameState.COUNTDOWN, s.game.gameState);
		s.Wait(3.4f);
		Assert.Equal(GameState.COUNTDOWN, s.game.gameState);
		s.Wait(0.2f);
		Assert.Equal(GameState.PLAYING, s.game.gameState);
		Assert.True(s.hud.IsOpen);
		Assert.Equal((1, 0, 800), (s.game.round, ScoreManager.score, TargetManager.targetScore));
		Assert.InRange(s.game.timer, 59.8f, 60);
		Assert.Equal("Boat 1", Boat.name);
		s.Wait(2.1f);
		Assert.Single(Scene.All<Fish>());
	}

	[Fact]
	public void BoatIsSteeredByAxisAndTiltAndStopsAtTheEdge() {
		StartPlaying();
		// A tilt of 0.09 leaves the boat still while 0.5 moves it, so small tilts are ignored.
		s.Do("tilt 0.09");
		s.Wait(1);
		Assert.Equal(0, Boat.transform.position.x);
		s.Do("tilt 0.5");
		s.Wait(1);
		Assert.True(Boat.transform.position.x > 0);
		s.Do("tilt 0");
		s.Do("hold right");
		s.Wait(10);
		// After ten seconds it has stopped at x = 10.5, to three places, the edge; holding the
		// other way then moves it back in.
		Assert.Equal(10.5f, Boat.transform.position.x, 3);
		s.Do("hold left");
		s.Wait(1);
		Assert.True(Boat.transform.position.x < 10.5f);
	}

	[Fact]
	public void HarpoonAimsFromTheSliderFiresAndComesBack() {
		StartPlaying();
		PlayerControl boat = Boat;
		// A press at (100, 100) does not catch the slider: the aim stays at -90 and nothing fires.
		s.Do("mouse down 100 100");
		s.Do("mouse move 800 467");
		s.Do("mouse up 800 467");
		Assert.Equal(-90, Scene.Aim(boat), 1);
		Assert.Equal(HarpoonStatus.IDLE, boat.GetHarpoonStatus());
		// A press at (400, 467), halfway across the 800-pixel Screen.width, does; moving to x =
		// 800 turns the aim to -10 and the release fires.
		s.Do("mouse down 400 467");
		s.Do("mouse move 800 467");
		Assert.Equal(-10, Scene.Aim(boat), 1);
		s.Do("mouse up 800 467");
		Assert.Equal(HarpoonStatus.FIRED, boat.GetHarpoonStatus());
		// The harpoon flies for under 1.2 s before turning back, and is idle under its case again
		// 2 s later.
		s.Wait(1.2f);
		Assert.Equal(HarpoonStatus.RETURNING, boat.GetHarpoonStatus());
		s.Wait(2);
		Assert.Equal(HarpoonStatus.IDLE, boat.GetHarpoonStatus());
		Assert.Equal(boat.harpoonCase.transform, boat.harpoon.transform.parent);
		s.Do("press space");
		s.Do("press space");
		Assert.Equal(HarpoonStatus.RETURNING, boat.GetHarpoonStatus());
	}

	[Fact]
	public void CaughtFishScoresOnceTheHarpoonIsBack() {
		StartPlaying();
		Fish fish = Spawn(s.fishPrefab, 7).GetComponent<Fish>();
		s.Do("press space");
		s.Wait(0.5f);
		// The fish is hit within 0.5 s but scores only once the harpoon is home;
		// Assert.False(fish) relies on Object's bool conversion, which is false for a destroyed
		// object.
		Assert.True(fish.caught);
		Assert.Equal(0, ScoreManager.score);
		s.Wait(4);
		Assert.Equal(100, ScoreManager.score);
		Assert.False(fish);
		Text popup = Scene.All<PointsPopup>().Single().GetComponent<Text>();
		Assert.Equal(("Caught: 100 points", Color.white), (popup.text, popup.color));
	}

	[Fact]
	public void CaughtMineEndsTheGameOnceTheHarpoonIsBack() {
		StartPlaying();
		GameObject mine = Spawn(s.minePrefab, 7);
		s.Do("press space");
		s.Wait(0.5f);
		Assert.Equal(GameState.PLAYING, s.game.gameState);
		s.Wait(4);
		Assert.Equal(GameState.GAMEOVER, s.game.gameState);
		Assert.True(s.gameover.IsOpen);
		// gameOverMine rather than gameOverTime marks the mine as the cause.
		Assert.True(s.game.gameOverMine.activeSelf);
		Assert.False(s.game.gameOverTime.activeSelf);
	}

	[Fact]
	public void FiredHarpoonCollectsCoins() {
		StartPlaying();
		GameObject coin = Spawn(s.coinPrefab, 7);
		s.Do("press space");
		s.Wait(0.5f);
		// Coins count on touch, without waiting for the harpoon to return.
		Assert.Equal(10, Coins);
		Assert.Equal("10", s.store.currencyBalance.text);
		Assert.False(coin);
		s.Do("debug");
		for (int i = 0; i < 200; i++)
			s.Do("press 5");
		Assert.InRange(Scene.All<Coin>().Length, 50, 110);
	}

	[Fact]
	public void TimerRunsOutIntoTheNextRoundOrAGameOver() {
		StartPlaying();
		// 1000 beats the 800 target, so the first 60 s lead to round 2 with target 1600; the test
		// raises the score no further, and the next 60 s end the game on time.
		ScoreManager.score = 1000;
		s.Wait(60);
		Assert.Equal((2, 1600), (s.game.round, TargetManager.targetScore));
		Assert.InRange(s.game.timer, 59, 60);
		s.Wait(60);
		Assert.Equal(GameState.GAMEOVER, s.game.gameState);
		Assert.True(s.game.gameOverTime.activeSelf);
		Assert.False(s.game.gameOverMine.activeSelf);
	}

	[Fact]
	public void GameOverGivesTheGiftKeepsTheBestScoreAndReturnsToTheTitle() {
		StartPlaying();
		ScoreManager.score = 300;
		// A timer of 0.01 s runs out inside the 0.1 s wait, and 300 is short of 800, so the game
		// ends.
		s.game.timer = 0.01f;
		s.Wait(0.1f);
		Assert.Equal(GameState.GAMEOVER, s.game.gameState);
		Assert.Equal(50, Coins);
		Assert.True(s.game.freeGiftText.activeSelf);
		Assert.False(s.game.earnCoinsText.activeSelf);
		Assert.False(s.game.prizeText.activeSelf);
		Assert.Equal("Best: 300", Label<HighscoreManager>());
		// 50 more make 100, the sum the prize test spends, and prizeText shows by 4.5 s; the boat
		// is gone between 4.5 and 5.1 s.
		s.game.AddCoins(50);
		s.Wait(4.5f);
		Assert.True(s.game.prizeText.activeSelf);
		Assert.NotNull(Boat);
		s.Wait(0.6f);
		Assert.Null(Boat);
		s.Do("continue");
		Assert.Equal(GameState.TITLESCREEN, s.game.gameState);
		Assert.True(s.title.IsOpen);
	}

	[Fact]
	public void PauseFreezesTheTimerUntilResumed() {
		StartPlaying();
		s.Do("pause");
		float timer = s.game.timer;
		// With timeScale 0, Host.Frame sets deltaTime to 0, so the timer cannot move while paused.
		s.Wait(2);
		Assert.Equal(timer, s.game.timer);
		Assert.Equal(0, Time.timeScale);
		Assert.True(s.pause.IsOpen);
		s.Do("resume");
		Assert.False(s.pause.IsOpen);
		s.Wait(1);
		Assert.InRange(s.game.timer, timer - 1.1f, timer - 0.9f);
	}

	[Fact]
	public void RateUsIsSavedHiddenAndOpensTheStorePage() {
		string log = Output(() => s.Do("rate"));
		// Application.OpenURL only logs Opening and the URL, so the captured log is where the test
		// finds the store page.
		Assert.Contains("Opening market://details?id=", log);
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.False(s.game.rateText.activeSelf);
		// Once rated, five game overs in a row never show rateText again.
		for (int i = 0; i < 5; i++) {
			StartPlaying();
			s.game.GameOver(1);
			Assert.False(s.game.rateText.activeSelf);
			s.Wait(6);
		}
	}

	[Fact]
	public void FreeGiftComesOncePerIntervalAndItsLabelCountsDown() {
		// With no saved gift time the first check pays 50 coins; a second check at once pays
		// nothing.
		s.game.freeGift.CheckFreeGift();
		Assert.Equal(50, Coins);
		Assert.True(s.game.freeGiftText.activeSelf);
		// 4 × 3600 = 14400 s, four hours to the next gift; 1.5 s later the label reads 3:59:57 or
		// 3:59:58.
		Assert.Equal(4 * 3600, NextFreeGiftTimeManager.time);
		s.game.freeGift.CheckFreeGift();
		Assert.Equal(50, Coins);
		Assert.False(s.game.freeGiftText.activeSelf);
		s.Wait(1.5f);
		Assert.Matches("^Next gift: 3:59:5[78]$", Label<NextFreeGiftTimeManager>());
		// A Unix time one second in the past makes the gift due again, so the third check pays
		// another 50.
		PlayerPrefs.SetString("NextFreeGift", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1).ToString());
		s.game.freeGift.CheckFreeGift();
		Assert.Equal(100, Coins);
		// 3725 s is 1 h, 2 min and 5 s, hence 1:02:05.
		Assert.Equal("1:02:05", FreeGift.ConvertTimestampToString(3725));
	}

	[Fact]
	public void BoatSelectPicksTheBoatNearestTheCentre() {
		// Owning player3 and saving CurrentPlayer 2 before the restart open the picker on
		// Speedboat with 2 of 3 boats unlocked.
		StoreInventory.GiveItem("player3", 1);
		PlayerPrefs.SetInt("CurrentPlayer", 2);
		s.Do("restart");
		s.Do("boats");
		Assert.Equal("Speedboat", s.playerSelect.boatName.text);
		Assert.Equal("2/3", s.playerSelect.unlockedCountText.text);
		string log = Output(() => s.Do("drag 190"));
		// Split gives two pieces only when the scroll sound is logged exactly once.
		Assert.Equal(2, log.Split("sound: scroll").Length);
		Assert.Equal(("Trawler", "Buy now"), (s.playerSelect.boatName.text, s.playerSelect.selectPlayerButtonText.text));
		Assert.True(s.playerSelect.padlock.activeSelf);
		// Select on the locked Trawler leaves the boats menu open; on Dinghy it saves
		// CurrentPlayer 0 and returns to the title.
		s.Do("select");
		Assert.True(s.boats.IsOpen);
		s.Do("drag 200");
		Assert.Equal(("Dinghy", "Select"), (s.playerSelect.boatName.text, s.playerSelect.selectPlayerButtonText.text));
		Assert.False(s.playerSelect.padlock.activeSelf);
		s.Do("select");
		Assert.True(s.title.IsOpen);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentPlayer"));
		StartPlaying();
		Assert.Equal("Boat 1", Boat.name);
	}

	[Fact]
	public void LockedBoatStaysLockedWhenTheStoreAnswersUnpaid() {
		s.Do("phone");
		s.Do("boats");
		s.Do("drag -200");
		s.Do("select");
		// The loading indicator stays up until the store's reply, which has come within a second.
		Assert.True(s.store.loadingIndicator.activeSelf);
		s.Wait(1);
		Assert.False(s.store.loadingIndicator.activeSelf);
		Assert.Equal(0, StoreInventory.GetItemBalance("player2"));
		Assert.Equal("Buy now", s.playerSelect.selectPlayerButtonText.text);
		s.Do("restore");
		Assert.True(s.store.loadingIndicator.activeSelf);
		s.Wait(1);
		Assert.False(s.store.loadingIndicator.activeSelf);
		// The market answers unpaid unless this static flag is set; the finally clears it so later
		// tests get the unpaid answer again.
		SoomlaStore.marketAnswersPaidForTests = true;
		try {
			s.Do("select");
			s.Wait(1);
		} finally {
			SoomlaStore.marketAnswersPaidForTests = false;
		}
		Assert.Equal(1, StoreInventory.GetItemBalance("player2"));
		Assert.Equal("Select", s.playerSelect.selectPlayerButtonText.text);
		// A reloaded scene's old store hears no more store events.
		GameObject oldLoading = s.store.loadingIndicator;
		s.Do("restart");
		s.Do("restore");
		Assert.False(oldLoading.activeSelf);
	}

	[Fact]
	public void PrizePickerSpendsCoinsOnARandomLockedBoat() {
		s.Do("prizes");
		Assert.Equal("The prize button is not shown.", s.Do("prize"));
		s.game.AddCoins(100);
		Host.Frame(Scene.FrameTime);
		// After 100 coins and a frame, the prize takes all 100 and unlocks one boat that was
		// locked; Social.ReportProgress logs the progress though no player is signed in.
		string log = Output(() => s.Do("prize"));
		Assert.Equal(0, Coins);
		Item won = s.playerSelect.itemList.Single(i => StoreInventory.GetItemBalance(i.item_id) == 1);
		Assert.True(won.locked);
		Assert.True(s.playerSelect.newBoatText.activeSelf);
		Assert.Equal(won.icon, s.prizePicker.prizeImage.sprite);
		Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue(won.localisationKey), s.prizePicker.boatTitle.text);
		Assert.Contains("progress 1 for prize_winner", log);
		s.Do("close");
		Assert.Null(s.prizePicker.prizeImage.sprite);
	}

	[Fact]
	public void LanguageButtonsSwitchTheTextsAndSaveTheChoice() {
		Assert.Equal(new[] { "English", "Español" }, Scene.All<LanguageButton>().Select(b => b.text.text));
		s.Do("boats");
		s.Do("language es");
		// Choosing es saves it and retranslates texts already shown: the boat picker, the score
		// label, the title and lookups.
		Assert.Equal("es", PlayerPrefs.GetString("Language"));
		Assert.Equal(("Bote", "Elegir"), (s.playerSelect.boatName.text, s.playerSelect.selectPlayerButtonText.text));
		Assert.Equal("Puntos: 0", Label<ScoreManager>());
		Assert.Contains("Pulsa jugar para pescar", s.Do("title"));
		Assert.Equal("Objetivo", Scene.All<Localisation>().Single().GetLocalisedString("label.target"));
		// A destroyed label no longer follows the language.
		Text target = Scene.All<TargetManager>().Single().GetComponent<Text>();
		UnityEngine.Object.Destroy(target.gameObject);
		// Destroy only queues the object; Host.Frame kills it at the end of this frame, after
		// which the language change leaves its text alone.
		Host.Frame(Scene.FrameTime);
		s.Do("language en");
		Assert.StartsWith("Objetivo", target.text);
	}

	[Fact]
	public void SoundSettingsMuteAndAreSaved() {
		s.Do("audio");
		// Muting sets the listener volume to 0 and saves SettingsMuteAudio 1, which after a
		// restart turns the toggle back on.
		Assert.Equal((0f, 1), (AudioListener.volume, PlayerPrefs.GetInt("SettingsMuteAudio")));
		s.Do("restart");
		Assert.True(s.audioToggle.isOn);
		Assert.Equal(0, AudioListener.volume);
		s.Do("sound");
		Assert.Equal((1f, 0), (AudioListener.volume, PlayerPrefs.GetInt("SettingsMuteAudio")));
		s.Do("music");
		Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().mute);
		Assert.Equal(1, PlayerPrefs.GetInt("SettingsMuteMusic"));
	}

	[Fact]
	public void HudLabelsAndOneMenuAtATimeWithOneModal() {
		StartPlaying();
		Assert.Equal(("Score: 0", "Target: 800"), (Label<ScoreManager>(), Label<TargetManager>()));
		s.menus.ShowMenu(s.boats);
		s.menus.ShowModalMenu(s.pause);
		// One frame after the calls the HUD has closed for the boats menu, and the pause modal
		// lies over boats without closing it.
		Host.Frame(Scene.FrameTime);
		Assert.False(s.hud.IsOpen);
		Assert.True(s.boats.IsOpen && s.pause.IsOpen);
		Assert.False(s.hud.GetComponent<CanvasGroup>().interactable);
		Assert.True(s.boats.GetComponent<CanvasGroup>().interactable);
		s.menus.CloseModalMenu();
		Assert.False(s.pause.IsOpen);
	}

	[Fact]
	public void DebugKeysWorkOnlyInADebugBuild() {
		StartPlaying();
		s.Do("press 4");
		Assert.Equal(0, Coins);
		s.Do("debug");
		// In a debug build 2 sets the score to the 800 target, 1 moves to round 2, 3 sets the
		// timer to 1 s, 4 gives 500 coins and 5 logs a coin spawn.
		s.Do("press 2");
		Assert.Equal(800, ScoreManager.score);
		s.Do("press 1");
		Assert.Equal(2, s.game.round);
		s.Do("press 3");
		Assert.Equal(1, s.game.timer);
		s.Do("press 4");
		Assert.Equal(500, Coins);
		Assert.Contains("Spawning a coin", Output(() => s.Do("press 5")));
		// Two touches open the dev menu; h hides the canvas by alpha 0 and three touches show it
		// again.
		s.Do("touches 2");
		Assert.True(s.dev.IsOpen);
		s.Do("press h");
		Assert.Equal(0, s.game.canvas.GetComponent<CanvasGroup>().alpha);
		s.Do("touches 3");
		Assert.Equal(1, s.game.canvas.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void PlatformerCharacterRunsAndJumpsOncePerPress() {
		s.Do("platformer");
		s.Do("hold right");
		Rigidbody2D body = s.character.GetComponent<Rigidbody2D>();
		// 10 is PlatformerCharacter2D's maxSpeed times a full axis of 1.
		Assert.Equal(10, body.velocity.x);
		s.Do("press space");
		Host.Frame(Scene.FrameTime);
		// A jump sets the vertical speed to jumpSpeed, 10, and only from y ≤ 0.
		Assert.Equal(10, body.velocity.y);
		s.Wait(0.2f);
		// Gravity of 20 takes about 20 × 0.2 = 4 off in 0.2 s, leaving about 6.
		Assert.InRange(body.velocity.y, 0, 7);
		s.Wait(1.5f);
		// By 1.7 s it has landed, and the grounded branch keeps the vertical speed at 0.
		Assert.Equal(0, body.velocity.y);
	}

	[Fact]
	public void HelpersHashAndNumber() {
		// The hash comes back as lower-case hex; the second input has a non-ASCII letter, so it
		// also fixes the text encoding that is hashed.
		Assert.Equal("5d41402abc4b2a76b9719d911017c592", GameController.CreateMD5("hello"));
		Assert.Equal("138a3b6ec52800d8b79416e2081f6d2e", GameController.CreateMD5("señal"));
		// Ten characters, each a digit from 0 to 8.
		Assert.Matches("^[0-8]{10}$", GameController.GenerateNumber());
	}
}

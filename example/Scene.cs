/*
 * Builds the game's scene in code, wiring each script's public fields to the objects it needs, and
 * turns typed commands into the calls a button, key or touch would make. Load makes the camera,
 * the canvas with one Menu per screen, the GameController object with its managers, the swimmer
 * and boat prefabs, and the sound and language controls, then runs one frame. Do parses a command,
 * calls a script or sets the Input fields the scripts read, runs one frame and returns Show's
 * text. Show reports the open menus, their visible texts, the game state, each boat and each item
 * in the water.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as a Unity scene would hold it, and the commands a player types:
/// each button press does what that button's onClick list would, then one frame runs.
/// </summary>
public class Scene {
	/// <summary>
	/// One frame at 60 frames a second; Wait turns seconds into a count of these, so Wait(0.5) runs
	/// 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 60;

	/// <summary>
	/// Load sets every one of these fields again on restart, so Do and Show always reach the
	/// current scene's objects.
	/// </summary>
	public GameController game;
	public PlayerSelect playerSelect;
	public PrizePicker prizePicker;
	public StoreManager store;
	public Settings settings;
	public MenuManager menus;
	public Menu title, tutorial, countdown, hud, pause, gameover, dev, boats, prizes, options, languages;
	public Toggle audioToggle, musicToggle;
	/// <summary>
	/// Only Platformer sets character and Load clears it; while it is set, Show reports nothing but
	/// the character.
	/// </summary>
	public GameObject fishPrefab, minePrefab, coinPrefab, character;
	Transform canvas;

	public Scene() {
		Load();
	}

	/// <summary>
	/// Restart calls this again, so it first resets Host and clears character, which Show checks
	/// before anything else.
	/// </summary>
	void Load() {
		Host.Reset();
		// A fixed seed makes random picks, such as FishManager's choice of prefab, repeat the same
		// way after each load.
		UnityEngine.Random.InitState(1);
		character = null;

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		// With size 9 around y 3 the view spans world y from -6 to 12, the same 12 Show takes as
		// the top of the screen; the MainCamera tag is how Camera.main finds it.
		camera.AddComponent<Camera>().orthographicSize = 9;
		camera.transform.position = new Vector3(0, 3, -10);

		GameObject canvasObject = Ui("Canvas", null);
		canvas = canvasObject.transform;
		menus = canvasObject.AddComponent<MenuManager>();
		// Show prints "(canvas hidden)" instead of the menus when this group's alpha is 0.
		canvasObject.AddComponent<CanvasGroup>();

		title = MakeMenu("title");
		Text version = Label("Version", title);
		Ui("Play", title, "").AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "title.play";
		GameObject restore = Ui("Restore purchases", title, "Restore purchases");
		tutorial = MakeMenu("tutorial", "Press on the slider under the boat, aim and let go to fire. Catch fish, not mines.");
		tutorial.gameObject.AddComponent<TutorialManager>();
		countdown = MakeMenu("countdown", "Get ready...");
		hud = MakeMenu("hud", "Time left:");
		Text timer = Label("Timer", hud);
		Localised("label.score", hud).AddComponent<ScoreManager>();
		Localised("label.target", hud).AddComponent<TargetManager>();
		pause = MakeMenu("pause", "Paused");
		gameover = MakeMenu("gameover");
		Localised("label.highscore", gameover).AddComponent<HighscoreManager>();
		dev = MakeMenu("dev", "Dev menu: 1 next round, 2 score = target, 3 one second left, 4 +500 coins, 5 coin, H hide");
		boats = MakeMenu("boats");
		prizes = MakeMenu("prizes");
		options = MakeMenu("settings");
		languages = MakeMenu("languages");
		// The Text inside the coin label is the one StoreManager gets as currencyBalance below.
		Text coins = Label("Coins", Ui("Coin label", canvas, "Coins:").transform);
		GameObject loading = Ui("Loading", canvas, "Loading...");
		loading.SetActive(false);
		menus.CurrentMenu = title;

		// Coin and Fish find this object by its GameController tag.
		GameObject controller = new GameObject("GameController") { tag = "GameController" };
		game = controller.AddComponent<GameController>();
		// FishManager and FreeGift get GameController with GetComponent on their own object, so
		// they must sit on this same object.
		FishManager fishManager = controller.AddComponent<FishManager>();
		controller.AddComponent<GameCenter>();
		controller.AddComponent<AdManager>();
		playerSelect = controller.AddComponent<PlayerSelect>();
		store = controller.AddComponent<StoreManager>();
		game.freeGift = controller.AddComponent<FreeGift>();
		controller.AddComponent<Localisation>();
		settings = controller.AddComponent<Settings>();
		controller.AddComponent<AudioSource>();

		game.version = "1.0";
		game.versionText = version;
		game.timerText = timer;
		game.canvas = canvasObject;
		game.hudScreen = hud;
		game.gameoverScreen = gameover;
		game.devScreen = dev;
		game.pauseScreen = pause;
		game.countDownScreen = countdown;
		game.tutorialScreen = tutorial;
		game.newRoundSound = Clip("new round");
		// Panel makes each message a hidden child of the game-over menu, so it shows only once a
		// script activates it, as FreeGift does with freeGiftText.
		game.gameOverTime = Panel("Out of time!");
		game.gameOverMine = Panel("You caught a mine!");
		game.prizeText = Panel("You have 100 coins: open the prize picker!");
		game.freeGiftText = Panel("Free gift: 50 coins!");
		game.rateText = Panel("Enjoying the game? Rate us!");
		game.earnCoinsText = Panel("Watch an ad to earn coins");
		game.earnCoinsConfirmText = Panel("Coins earned!");
		game.freeGiftInText = Panel("Next free gift in:");
		// Active from the start, so that its Awake runs before the first game over.
		Localised("label.nextgift", gameover).AddComponent<NextFreeGiftTimeManager>();

		store.currencyBalance = coins;
		store.loadingIndicator = loading;
		store.restorePurchasesButton = restore;

		// Each Fish instantiates its own copy of this popup when its points are scored.
		GameObject popup = Ui("Points", null, "");
		popup.AddComponent<Animator>();
		PointsPopup points = popup.AddComponent<PointsPopup>();
		points.textPrefix = "Caught:";
		points.textSuffix = "points";
		Host.Prefab(popup);
		fishPrefab = Swimmer("Salmon", "Fish", popup, 100);
		minePrefab = Swimmer("Mine", "Fish", popup, 0);
		minePrefab.AddComponent<Mine>();
		minePrefab.GetComponent<ItemSpawnPointGenerator>().noFlip = true;
		coinPrefab = Swimmer("Coin", "Coin", popup, 0);
		coinPrefab.AddComponent<Coin>();
		// FishManager picks one of these four at random per spawn: Salmon scores 100, Cod 50, Old
		// boot -20, and the mine, through its Mine component, ends the game when caught. The coin
		// is not among them.
		fishManager.fishPrefabs = new[] { fishPrefab, Swimmer("Cod", "Fish", popup, 50), Swimmer("Old boot", "Fish", popup, -20), minePrefab };
		game.fishingCoin = coinPrefab;

		playerSelect.boatName = Label("Boat", boats);
		playerSelect.padlock = Ui("Padlock", boats, "[locked]");
		playerSelect.selectPlayerButtonText = Label("Select button", boats);
		playerSelect.unlockedCountText = Label("Unlocked", boats);
		GameObject content = Ui("Content", boats);
		content.AddComponent<HorizontalLayoutGroup>();
		playerSelect.contentPanel = content.transform;
		playerSelect.center = (RectTransform)Ui("Center", boats).transform;
		GameObject button = Ui("Boat button", null);
		((RectTransform)button.transform).sizeDelta = new Vector2(200, 200);
		PlayerButton playerButton = button.AddComponent<PlayerButton>();
		playerButton.button = button.AddComponent<Button>();
		playerButton.icon = button.AddComponent<Image>();
		playerSelect.button = Host.Prefab(button);
		playerSelect.canvas = canvasObject;
		playerSelect.titleScreen = title;
		playerSelect.scrollSound = Clip("scroll");
		playerSelect.itemList = new List<Item>();
		// IDs player1 to player3 match FishingFrenzyAssets' goods; locked = i > 1 leaves only Boat
		// 1 unlocked at first.
		for (int i = 1; i <= 3; i++)
			playerSelect.itemList.Add(new Item { name = "Boat " + i, item_id = "player" + i, localisationKey = "boat." + i, icon = new Sprite { name = "boat " + i }, locked = i > 1, playerPrefab = Boat("Boat " + i) });

		prizePicker = prizes.gameObject.AddComponent<PrizePicker>();
		prizes.gameObject.AddComponent<AudioSource>();
		prizePicker.purchasePrizeButton = Ui("Prize button", prizes, "Open a prize: 100 coins");
		prizePicker.prizeImage = Ui("Prize", prizes).AddComponent<Image>();
		prizePicker.boatTitle = Label("Prize boat", prizes);
		playerSelect.newBoatText = Ui("New boat", prizes, "New boat!");
		playerSelect.newBoatText.SetActive(false);
		prizePicker.audioClips = new[] { Clip("stretch"), Clip("explosion") };

		GameObject mute = Ui("Mute sound", options, "Mute sound");
		audioToggle = mute.AddComponent<Toggle>();
		ToggleAudioMute toggleAudioMute = mute.AddComponent<ToggleAudioMute>();
		// The handler ignores the new value and calls ToggleAudio on each change, so the audio
		// command, which flips isOn, reaches the script this way; the sound command calls Settings
		// instead.
		audioToggle.onValueChanged += on => toggleAudioMute.ToggleAudio();
		musicToggle = Ui("Mute music", options, "Mute music").AddComponent<Toggle>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		MusicManager musicManager = music.AddComponent<MusicManager>();
		musicManager.toggle = musicToggle;
		musicToggle.onValueChanged += on => musicManager.ToggleMusic();

		GameObject languageButton = Ui("Language button", null);
		languageButton.AddComponent<LanguageButton>().text = languageButton.AddComponent<Text>();
		// The language command searches all live LanguageButtons for the typed code, so it fails
		// until the languages menu has made its buttons.
		languages.gameObject.AddComponent<ShowAvailableLanguages>().buttonPrefab = Host.Prefab(languageButton);

		// Runs before Main prints the opening screen.
		Host.Frame(FrameTime);
	}

	/// <summary>
	/// A null parent makes a root object, as for the prefabs. A null text adds no Text, while an
	/// empty one adds a Text that Visible skips until a script fills it.
	/// </summary>
	static GameObject Ui(string name, Component parent, string text = null) {
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(parent?.transform, false);
		if (text != null)
			go.AddComponent<Text>().text = text;
		return go;
	}

	static Text Label(string name, Component parent) {
		return Ui(name, parent, "").GetComponent<Text>();
	}

	static GameObject Localised(string key, Component parent) {
		GameObject go = Ui(key, parent, "");
		go.AddComponent<LocalisedText>().localisationKey = key;
		return go;
	}

	/// <summary>
	/// Uses the gameover field, so it must be called after that menu is made.
	/// </summary>
	GameObject Panel(string text) {
		GameObject go = Ui(text, gameover, text);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Uses the canvas field, so Load must set canvas before making any menu.
	/// </summary>
	Menu MakeMenu(string name, string text = null) {
		GameObject go = Ui(name, canvas);
		go.AddComponent<Animator>();
		go.AddComponent<CanvasGroup>();
		if (text != null)
			Ui(text, go.transform, text);
		return go.AddComponent<Menu>();
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Swimmers have no Rigidbody2D, so Physics2D reports their trigger only against a body such as
	/// the harpoon. With the harpoon tip of 0.6 by 0.6 they touch when the centres are within (1.5
	/// + 0.6) / 2 = 1.05 across and 0.8 up or down.
	/// </summary>
	static GameObject Swimmer(string name, string tag, GameObject popup, int points) {
		GameObject go = new GameObject(name) { tag = tag };
		go.AddComponent<ItemSpawnPointGenerator>();
		Fish fish = go.AddComponent<Fish>();
		fish.points = points;
		fish.pointsPopup = popup;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1.5f, 1);
		box.isTrigger = true;
		return Host.Prefab(go);
	}

	static GameObject Boat(string name) {
		GameObject boat = new GameObject(name);
		PlayerControl control = boat.AddComponent<PlayerControl>();
		boat.AddComponent<Rigidbody2D>();
		boat.AddComponent<SpriteRenderer>().bounds = new Bounds { size = new Vector3(3, 1) };
		boat.AddComponent<AudioSource>();
		control.audioClip = new[] { Clip("harpoon") };
		control.lineMat = new Material();
		control.harpoonCase = new GameObject("Harpoon case");
		control.harpoonCase.transform.SetParent(boat.transform);
		control.harpoonCase.transform.localPosition = new Vector3(0, -1);
		// The case hangs below the boat turned -90 degrees, so Show reports aim -90 before any
		// aiming.
		control.harpoonCase.transform.localRotation = Quaternion.Euler(0, 0, -90);
		control.harpoon = new GameObject("Harpoon");
		control.harpoon.transform.SetParent(control.harpoonCase.transform, false);
		control.harpoon.AddComponent<Harpoon>().player = boat;
		control.harpoon.AddComponent<Rigidbody2D>();
		BoxCollider2D tip = control.harpoon.AddComponent<BoxCollider2D>();
		tip.size = new Vector2(0.6f, 0.6f);
		tip.isTrigger = true;
		// Physics2D.Raycast tests only objects whose layer bit is in the mask, here 1 << 4 = 16.
		GameObject slider = new GameObject("Harpoon slider") { layer = 4 };
		slider.transform.SetParent(boat.transform);
		slider.transform.localPosition = new Vector3(0, -2.5f);
		slider.AddComponent<BoxCollider2D>().size = new Vector2(6, 3);
		return Host.Prefab(boat);
	}

	/// <summary>
	/// Replaces the fishing scene with a lone character; restart brings the scene back because Load
	/// clears character.
	/// </summary>
	void Platformer() {
		Host.Reset();
		character = new GameObject("Character");
		character.AddComponent<Rigidbody2D>();
		character.AddComponent<Water2DTool.PlatformerCharacter2D>();
		character.AddComponent<Water2DTool.Platformer2DUserControl>();
		Host.Frame(FrameTime);
	}

	public void Wait(float seconds) {
		// Rounds to whole frames: 1 second gives 60 frames, 0.01 gives round(0.6) = 1, 0.005 gives
		// 0.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
			Host.Frame(FrameTime);
	}

	/// <summary>
	/// Moves the boat list by one tenth of the distance per frame between StartDrag and EndDrag, so
	/// drag 300 moves it 30 a frame, then waits 60 frames.
	/// </summary>
	void Drag(float distance) {
		RectTransform panel = (RectTransform)playerSelect.contentPanel;
		playerSelect.StartDrag();
		for (int i = 0; i < 10; i++) {
			panel.anchoredPosition += new Vector2(distance / 10, 0);
			Host.Frame(FrameTime);
		}
		playerSelect.EndDrag();
		Wait(1);
	}

	static KeyCode Key(string name) {
		// "1" gives KeyCode.Alpha1, matching the dev menu's number keys; any other word makes
		// Enum.Parse throw, and Main prints the error.
		return name == "space" ? KeyCode.Space : name == "h" ? KeyCode.H : (KeyCode)Enum.Parse(typeof(KeyCode), "Alpha" + name);
	}

	/// <summary>Runs one typed command and returns what the screen then shows.</summary>
	public string Do(string command) {
		// Lowercasing covers arguments too, so "language EN" looks for "en"; a missing argument
		// throws an index error that Main reports.
		string[] w = command.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture reads "0.5" the same under any system locale.
		float Number(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
		switch (w.Length == 0 ? "" : w[0]) {
		// An empty line shows the screen without running a frame, as wait, restart and platformer
		// also skip the frame below.
		case "": return Show();
		case "play": game.PlayButtonPressed(); break;
		case "next": tutorial.GetComponent<TutorialManager>().ScrollTutorial(); break;
		case "pause": game.ShowPause(true); break;
		case "resume": game.ShowPause(false); break;
		case "continue": game.ContinueButtonPressed(); menus.ShowMenu(title); break;
		case "rate": game.RateUs(); break;
		case "boats": menus.ShowMenu(boats); playerSelect.ShowPlayerSelect(); break;
		case "select": playerSelect.SelectPlayer(); break;
		case "drag": Drag(Number(1)); break;
		case "prizes": menus.ShowMenu(prizes); break;
		case "prize":
			if (!prizes.IsOpen || !prizePicker.purchasePrizeButton.activeSelf)
				return "The prize button is not shown.";
			prizePicker.PurchasePrize();
			break;
		case "close": prizePicker.ClosePrizePicker(); menus.ShowMenu(title); break;
		case "restore": store.RestorePurchases(); break;
		case "settings": menus.ShowMenu(options); break;
		case "audio": audioToggle.isOn = !audioToggle.isOn; break;
		case "sound": settings.ToggleAudio(); break;
		case "music": musicToggle.isOn = !musicToggle.isOn; break;
		case "languages": menus.ShowMenu(languages); break;
		case "language":
			LanguageButton button = All<LanguageButton>().FirstOrDefault(b => b.languageCode == w[1]);
			if (button == null)
				return "No button for " + w[1] + ".";
			button.ChangeLanguage();
			break;
		case "title": menus.ShowMenu(title); break;
		case "wait": Wait(Number(1)); return Show();
		case "press": Input.keysDown.Add(Key(w[1])); break;
		// Any word other than left or right releases the axis to 0; touch likewise treats any
		// phase but began or ended as moved.
		case "hold": Input.horizontal = w[1] == "left" ? -1 : w[1] == "right" ? 1 : 0; break;
		case "tilt": Input.acceleration = new Vector3(Number(1), 0); break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(2), Number(3));
			Input.mouseDown = w[1] == "down";
			Input.mouseUp = w[1] == "up";
			break;
		case "touch":
			Input.mousePosition = new Vector3(Number(2), Number(3));
			Input.touches = new[] { new Touch { phase = w[1] == "began" ? TouchPhase.Began : w[1] == "ended" ? TouchPhase.Ended : TouchPhase.Moved } };
			break;
		case "touches": Input.touches = new Touch[int.Parse(w[1])]; break;
		case "debug": Debug.isDebugBuild = true; break;
		case "phone": Application.platform = RuntimePlatform.Android; break;
		case "restart": Load(); return Show();
		case "platformer": Platformer(); return Show();
		default: return "Unknown command: " + w[0];
		}
		// Every command that breaks out of the switch gets exactly one frame before the screen is
		// read.
		Host.Frame(FrameTime);
		return Show();
	}

	public static T[] All<T>() {
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	/// <summary>The harpoon case's angle in degrees.</summary>
	public static float Aim(PlayerControl boat) {
		Quaternion q = boat.harpoonCase.transform.rotation;
		// For a turn of θ about z, q.z = sin(θ/2) and q.w = cos(θ/2), so twice their atan2 gives θ
		// back: -90 degrees gives -90.
		return (float)(2 * Math.Atan2(q.z, q.w) * Mathf.Rad2Deg);
	}

	/// <summary>The open menus with their visible texts, then the play state.</summary>
	public string Show() {
		if (character != null)
			return "character at " + (Vector2)character.transform.position + ", velocity " + character.GetComponent<Rigidbody2D>().velocity;
		var s = new StringBuilder("screen: " + menus.CurrentMenu.name + (menus.CurrentModalMenu != null ? " + " + menus.CurrentModalMenu.name : ""));
		if (canvas.GetComponent<CanvasGroup>().alpha == 0)
			s.Append(" (canvas hidden)");
		else
			foreach (Transform part in canvas) {
				// Menus count when open; other canvas children, such as the coin label, count
				// while below y 12.
				Menu menu = part.GetComponent<Menu>();
				List<string> shown = Visible(part).ToList();
				// Points popups rise off the top of the screen.
				if ((menu != null ? menu.IsOpen : part.position.y < 12) && shown.Count > 0)
					s.Append("\n  " + (menu != null ? menu.name + ": " : "") + string.Join(" | ", shown));
			}
		// The coin balance is read under the same currency ID that FishingFrenzyAssets declares.
		s.AppendFormat("\nstate: {0}, round {1}, timer {2:0.0}, score {3}, target {4}, coins {5}", game.gameState, game.round, game.timer,
			ScoreManager.score, TargetManager.targetScore, StoreInventory.GetItemBalance("fishing_coin_currency"));
		foreach (PlayerControl boat in All<PlayerControl>())
			s.AppendFormat("\n{0} at {1}, harpoon {2} at {3}, aim {4:0}", boat.name, (Vector2)boat.transform.position, boat.GetHarpoonStatus(),
				(Vector2)boat.harpoon.transform.position, Aim(boat));
		// Mines and coins carry Fish too, so they are listed here.
		Fish[] water = All<Fish>();
		if (water.Length > 0)
			s.Append("\nwater: " + string.Join(", ", water.Select(f => f.name + (f.caught ? " (caught)" : "") + " " + (Vector2)f.transform.position)));
		return s.ToString();
	}

	static IEnumerable<string> Visible(Transform t) {
		// The check comes before recursing, so an inactive object hides its whole subtree.
		if (!t.gameObject.activeSelf)
			yield break;
		Text text = t.GetComponent<Text>();
		Toggle toggle = t.GetComponent<Toggle>();
		Image image = t.GetComponent<Image>();
		// Reads the Text on the toggle's own object, which Ui gives both toggles in Load.
		if (toggle != null)
			yield return (toggle.isOn ? "[x] " : "[ ] ") + text.text;
		else if (text != null && text.text != "")
			yield return text.text + (text.color.Equals(Color.red) ? " (red)" : "");
		if (image != null && image.sprite != null)
			yield return "image: " + image.sprite.name;
		foreach (Transform child in t)
			foreach (string line in Visible(child))
				yield return line;
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;
using Soomla.Store;

/// <summary>
/// Persists across scene loads and drives the round loop through gameState, reacting each frame in
/// Update.
/// </summary>
public class GameController : MonoBehaviour {

	public int round = 1;
	private const float RoundTime = 60;
	/// <summary>
	/// Base step added to the per-round target increment, which is capped at 3000.
	/// </summary>
	private const int TargetScoreIncrement = 800;

	public Text timerText;
	public Text versionText;
	public string version;
	public GameObject gameOverTime;
	public GameObject gameOverMine;
	public GameObject prizeText;
	public GameObject freeGiftText;
	public GameObject rateText;
	public GameObject earnCoinsText;
	public GameObject earnCoinsConfirmText;
	public GameObject freeGiftInText;
	public GameObject fishingCoin;
	public bool harpoonIdle = true;

	public Menu hudScreen;
	public Menu gameoverScreen;
	public Menu devScreen;
	public Menu pauseScreen;
	public Menu countDownScreen;
	public Menu tutorialScreen;
	public GameObject canvas;

	public FreeGift freeGift;

	GameObject player;
	FishManager fishManager;
	GameCenter gameCenter;

	public float timer;
	int targetScoreBaseIncrement;

	public GameState gameState;
	/// <summary>
	/// Seconds that must pass before each coin roll; each roll has a 40% chance of spawning a coin.
	/// </summary>
	private float coinSpawnChancetime = 30;		//Roll chance at this much time passing by to spawn a coin.
	private float lastCoinSpawnTime;
	private bool canvasActive = true;        //Used to toggle hiding the canvas for screenshot purposes.
                                             
	private float countdownTime = 0;		//Used to time countdown.

    private int rated;

    private AudioSource audioSource;
    public AudioClip newRoundSound;

	void Awake() {
        //Ensure this input class persists between scene loads.
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
		gameState = GameState.TITLESCREEN;

		fishManager = GetComponent<FishManager>();
		gameCenter = GetComponent<GameCenter>();
        rated = PlayerPrefs.GetInt("Rated");
        audioSource = GetComponent<AudioSource>();

		versionText.text = "Version " + version;
	}
	
	// Update is called once per frame
	void Update () {
		switch (gameState) {
		case GameState.TITLESCREEN:
			break;

		case GameState.COUNTDOWN:
			// Counts up from zero after the countdown starts, so play begins roughly 3.5 seconds
			// after PlayButtonPressed or the tutorial hands over.
			if (countdownTime >= 3.5) {
				// Reset here so the next countdown starts from zero again.
				countdownTime = 0;
				gameState = GameState.PLAYING;
				canvas.GetComponent<MenuManager> ().ShowMenu (hudScreen);
			}
			countdownTime += Time.deltaTime;
			break;

		case GameState.PLAYING:
			//Change this to increase the chance of a coin spawning in when time goes past, increase the value of the variable
			//or the chess for it to spawn.
			lastCoinSpawnTime += Time.deltaTime;
			// SpawnCoin resets lastCoinSpawnTime whether or not the roll succeeds, so rolls happen
			// once per coinSpawnChancetime seconds.
			if (lastCoinSpawnTime > coinSpawnChancetime) {
				SpawnCoin ();
			}

			timer -= Time.deltaTime;
			timerText.text = ((int)timer).ToString();
			// Clamped to zero so the display never shows a negative time.
			if (timer <= 0) {
				timer = 0;
				//Timer has ran out, check to see if target reached. If so, trigger new round else fail.
				if (ScoreManager.score >= TargetManager.targetScore) {
					IncrementRound ();
				} else {
					GameOver (1);		//Out of time
				}
			}

			if (Debug.isDebugBuild) {
				//Debug code for testing.
				if (Input.GetKeyDown (KeyCode.Alpha1)) {
					Debug.Log ("Incrementing round");
					IncrementRound ();
				}
				if (Input.GetKeyDown (KeyCode.Alpha2)) {
					Debug.Log ("Making score equal to target score");
					ScoreManager.score = TargetManager.targetScore;
				}
				if (Input.GetKeyDown (KeyCode.Alpha3)) {
					Debug.Log ("1 second left");
					timer = 1;
				}
				if (Input.GetKeyDown (KeyCode.Alpha5)) {
					Debug.Log ("Spawning a coin");
					SpawnCoin ();
				}
			}
			break;

		case GameState.GAMEOVER:
			//Don't show prize text if player doesn't have enough money
			if (StoreInventory.GetItemBalance ("fishing_coin_currency") >= 100) {
				prizeText.SetActive (true);
			} else {
				prizeText.SetActive (false);
			}

			if (NextFreeGiftTimeManager.time <= 0) {
				freeGiftInText.SetActive (false);
			}
			break;
		}

		if (Debug.isDebugBuild) {
			//Extra debug work for dev nav
			if (Input.GetKeyDown (KeyCode.Alpha4)) {
				Debug.Log ("Adding coins");
				AddCoins (500);
			}
			// Two or three simultaneous touches also trigger these in debug builds, so multi-touch
			// play can open the dev menu or hide the canvas.
			if (Input.GetKeyDown(KeyCode.Alpha6) || Input.touchCount == 2) {
				Debug.Log ("Opening Dev Menu");
				canvas.GetComponent<MenuManager> ().ShowModalMenu (devScreen);
			}
			if (Input.GetKeyDown(KeyCode.H) || Input.touchCount == 3) {
				Debug.Log ("Hiding Canvas");
				canvasActive = !canvasActive;
				if (canvasActive) {
					canvas.GetComponent<CanvasGroup> ().alpha = 1;
				} else {
					canvas.GetComponent<CanvasGroup> ().alpha = 0;
				}
			}
		}
	}

	public void AddCoins(int value) {
		StoreInventory.GiveItem ("fishing_coin_currency", value);
	}

	/// <summary>
	/// Reason 1 shows the out-of-time panel and reason 2 the mine panel; any other value shows
	/// neither.
	/// </summary>
	public void GameOver(int reason) {
		//Only trigger gameover if this is called when the player still exists. This prevents timeout, mine and kraken running simualtaneously.
		if (player != null) {
			// When the harpoon is not idle nothing happens, so the call must be repeated later for
			// the game over to take effect.
			if (player.GetComponent<PlayerControl> ().GetHarpoonStatus () == HarpoonStatus.IDLE) {
				//Reset panel in case it's on
				earnCoinsConfirmText.SetActive (false);

				freeGift.CheckFreeGift ();
				gameCenter.SubmitScore (ScoreManager.score);

				//Chance of being asked to rate us, but only if
				//we've never been asked already
                if (UnityEngine.Random.Range (0, 100) > 60 && rated == 0) {
					rateText.SetActive (true);
				} else {
					rateText.SetActive (false);
				}

				
				if (GetComponent<AdManager> ().IsAdReady ("rewardedVideo")) {
					earnCoinsText.SetActive (true);
				} else {
					earnCoinsText.SetActive (false);
				}

				//Chance of being told when the next free gift is available
				if (UnityEngine.Random.Range (0, 100) > 60) {
					if (NextFreeGiftTimeManager.time > 0) {
						freeGiftInText.SetActive (true);
					} else {
						freeGiftInText.SetActive (false);
					}
				}

				// PlayerControl sees GAMEOVER and destroys the boat itself, which makes player
				// null and stops repeat calls.
				gameState = GameState.GAMEOVER;

				//Hide specifics
				gameOverMine.SetActive (false);
				// Both panels are hidden first so only the one matching this reason is shown.
				gameOverTime.SetActive (false);

				if (reason == 1) {
					gameOverTime.SetActive (true);
				} else if (reason == 2) {
					gameOverMine.SetActive (true);
				}

				canvas.GetComponent<MenuManager> ().ShowMenu (gameoverScreen);
			}
		}
	}

	public void IncrementRound() {
		audioSource.PlayOneShot (newRoundSound);
		//Increment round, target score, add extra time and reset target scoreBaseIncrement
		timer = RoundTime;
		// Targets grow by 800, 1600, 2400, then 3000 per round from then on. Starting from 800 the
		// targets run 1600, 3200, 5600, 8600, 11600.
		// Added on top of the previous target, so an unused score surplus does not lower the next
		// target.
		TargetManager.targetScore += targetScoreBaseIncrement;
		targetScoreBaseIncrement += TargetScoreIncrement;
		if (targetScoreBaseIncrement > 3000) {
			//Cap target
			targetScoreBaseIncrement = 3000;
		}

		round++;
	}

	void StartNewGame() {
		//Reset variables.
		round = 1;
		ScoreManager.score = 0;
		timer = RoundTime;
		// The first round's target equals the base increment, 800.
		targetScoreBaseIncrement = TargetScoreIncrement;
		TargetManager.targetScore = targetScoreBaseIncrement;

		//Start spawning fish.
		fishManager.InitFish();

		//Pull the player prefab from the PlayerSelect screen and instantiate it.
		GameObject prefab = GetComponent<PlayerSelect>().ReturnPlayerPrefab();
		// GameOver acts only while this instance exists.
		player = Instantiate(prefab);
	}

	public void PlayButtonPressed () {
        // Check and see if player is wanting to skip tutorials
        bool skippingTutorials = (PlayerPrefs.GetInt("SkipTutorial") == 1) ? true : false;
        if(skippingTutorials)
        {
            //Skip tutorials.
            canvas.GetComponent<MenuManager>().ShowMenu(countDownScreen);
            gameState = GameState.COUNTDOWN;
            // gameState is set to COUNTDOWN before the player spawns, so PlayerControl never reads
            // a title or game-over state for the new boat.
            StartNewGame();
        }
        else
        {
            // Show player the tutorial.
            canvas.GetComponent<MenuManager>().ShowMenu(tutorialScreen);
            // StartNewGame is not called on this path, so the tutorial flow must start the game
            // separately.
            gameState = GameState.TUTORIAL;
        }
	}

	/// <summary>
	/// Returns to the title only from game over; in any other state this does nothing.
	/// </summary>
	public void ContinueButtonPressed() {
		if (gameState == GameState.GAMEOVER) {
			gameState = GameState.TITLESCREEN;
		}
	}

	public void ShowPause(bool show) {
		if (show) {
			gameState = GameState.PAUSE;
			// Pausing stops Time.deltaTime, which freezes the timer, the countdown and coin rolls.
			Time.timeScale = 0;
			canvas.GetComponent<MenuManager> ().ShowModalMenu (pauseScreen);
		} else {
			gameState = GameState.PLAYING;
			canvas.GetComponent<MenuManager> ().CloseModalMenu ();
			// timeScale is restored last, after the modal closes.
			Time.timeScale = 1;
		}
	}

	void SpawnCoin() {
		lastCoinSpawnTime = 0;
		//Get a random value from 0-100, if above 60 (40% chance) then spawn a coin
		int roll = UnityEngine.Random.Range(0, 100);
		// Range(0, 100) gives 0 to 99, so 61 to 99 succeed, 39 of 100 values.
		if (roll > 60) {
			//Won't spawn on finite, don't HAVE to delete but can if necessary.
			Instantiate (fishingCoin);
		}
	}

	public void RateUs() {
		PlayerPrefs.SetInt ("Rated", 1);            //Prevent being asked again
		rated = 1;
		rateText.SetActive (false);				//Remove prompt

        //Open player up to fishing frenzy
        Application.OpenURL("market://details?id=com.LanteLix.FishinFrenzy");
	}

	//Called after a player watches an ad.
	//Make sure the button calling this is deactivated after you call this.
	void AddPlayerAdvertViewReward() {
		earnCoinsText.SetActive (false);
		earnCoinsConfirmText.SetActive (true);
    }

	/// <summary>
	/// Returns the 32-character lowercase hex MD5 of the input's UTF-8 bytes.
	/// </summary>
	public static string CreateMD5(string input) {
		// Use input string to calculate MD5 hash
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] inputBytes = ue.GetBytes(input);
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(inputBytes);

		// Convert the byte array to hexadecimal string
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hashBytes.Length; i++)
		{
			sb.Append(hashBytes[i].ToString("x2"));
		}
		return sb.ToString();
	}

	public static string GenerateNumber() {
		System.Random r = new System.Random ();
		string result = "";
		// Builds exactly ten digits. Next(0, 9) excludes the upper bound, so each digit is 0 to 8.
		for (int i = 1; i < 11; i++) {
			result += r.Next (0, 9).ToString ();
		}
		return result;
	}
}

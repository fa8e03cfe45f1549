using UnityEngine;
using UnityEngine.UI;

public class PrizePicker : MonoBehaviour {
	public GameObject purchasePrizeButton;
	public Image prizeImage;
	public Text boatTitle;

	GameController gameController;
	Animator animator;
	
	Item unlockedItem;

	private AudioSource audioSource;
	public AudioClip[] audioClips;

	// Use this for initialization
	void Start () {
		// Get our main game controller
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		// Without an object tagged GameController, gameController stays null and PurchasePrize
		// throws.
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent <GameController>();
		}

		animator = GetComponent<Animator>();

		//Get the audiosource
		audioSource = GetComponent<AudioSource>();

		//Load localized text
		SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
		
		//Hook up event to recieve notifications if user switches language
		languageManager.OnChangeLanguage += OnChangeLanguage;
	
		//Initialize the view for first selected language.
		OnChangeLanguage(languageManager);
	}

	void OnDestroy () {
		// The manager may already be destroyed on shutdown.
		if (SmartLocalization.LanguageManager.HasInstance) {
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// If we have enough fishing coins certain the prize purchase button
		if (Soomla.Store.StoreInventory.GetItemBalance ("fishing_coin_currency") >= 100) {
			// This threshold of 100 matches the cost charged in PurchasePrize.
			purchasePrizeButton.SetActive(true);
		} else {
			purchasePrizeButton.SetActive(false);
		}
	}

	public void PurchasePrize () {
		// Stop the prize picker accessories from bouncing before we get the prize.
		animator.SetTrigger("Explosion");

		// Spend the coins
		gameController.AddCoins (-100);

		// Give a player an item from this ucket
		PlayerSelect playerSelect = gameController.GetComponent<PlayerSelect>();

		// Get some random item
		unlockedItem = playerSelect.UnlockRandomItem ();
		prizeImage.sprite = unlockedItem.icon;
		boatTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue (unlockedItem.localisationKey);
		
		// Update the achievement
		GameCenter.IncrementAchievement(GameCenter.achievementPrizeWinner, 1);
	}

	public void ClosePrizePicker () {
		// Clear the boat image and info
		prizeImage.sprite = null;
	}

	private void OnChangeLanguage(SmartLocalization.LanguageManager thisLanguageManager) {
		// Before any prize has been drawn there is no title to translate.
		if (unlockedItem != null) {
			boatTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue (unlockedItem.localisationKey);
		}
	}

	public void PlayAudioStretching() {
		// audioClips needs at least two entries: 0 for stretching and 1 for the explosion.
		audioSource.PlayOneShot (audioClips [0]);
	}

	public void PlayAudioExplosion() {
		audioSource.PlayOneShot (audioClips [1]);
	}
}

/*
 * Runs a horizontal carousel of boat buttons. Start builds one button per item; each frame it
 * either tracks which button is nearest the center while the player drags, or eases the panel
 * toward that button once released. minButtonNum is the highlighted index, and selectedPlayer is
 * the chosen one, saved under the CurrentPlayer preference. Locked items are checked against their
 * store balance to show a buy or select label and a padlock. UnlockRandomItem grants one of them
 * as a prize.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; 

public class PlayerSelect : MonoBehaviour {
	public Text boatName;
	public Text selectPlayerButtonText;
	public Text unlockedCountText;
	public GameObject newBoatText;
	public GameObject button;
	public GameObject padlock;
	public List<Item> itemList;
	public Transform contentPanel;
	public RectTransform center;
	public GameObject canvas;
	public Menu titleScreen;

	float[] distance;
	bool dragging = false;
	bool autoSlide;

	int buttonDistance;
	/// <summary>
	/// Index of the button currently nearest the center marker; every label, padlock and purchase
	/// action reads it.
	/// </summary>
	int minButtonNum;
	int selectedPlayer;

	int buttonOffset;
	float buttonWidth;

	public AudioClip scrollSound;
	private AudioSource audioSource;

	public string boatNameText;
	public string buynowText;
	public string selectBoatText;

	// Use this for initialization
	void Start () {
		selectedPlayer = PlayerPrefs.GetInt("CurrentPlayer");
		// Must be read before PopulateList, which uses the width to compute buttonOffset.
		buttonWidth = button.GetComponent<RectTransform>().rect.width;
		PopulateList();
		// Sized after PopulateList so it holds one slot per button for the nearest-to-center
		// search.
		distance = new float[itemList.Count];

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
		if (SmartLocalization.LanguageManager.HasInstance) {
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}

	// Update is called once per frame
	void Update () {
		//If were not auto sliding
		if (!autoSlide) {
			if (!dragging) {
				//Set the button to the selected
				LerpToButton (minButtonNum);
			} else {
				// Measures each button's horizontal distance to the center marker. If two buttons
				// tie, the later index wins because the loop keeps assigning.
				for (int i = 0; i < itemList.Count; i++) {
					distance [i] = Mathf.Abs (center.transform.position.x - itemList [i].button.transform.position.x);
				}
				
				float minDistance = Mathf.Min (distance);

				for (int a = 0; a < itemList.Count; a++) {
					if (minDistance == distance [a]) {
						// The scroll sound plays only when the nearest button changes, not on
						// every dragged frame.
						if (a != minButtonNum)
							audioSource.PlayOneShot (scrollSound);
						minButtonNum = a;
					}
				}
			}
			// The auto-slide branch skips this. SetScrollPosition already refreshed the info and
			// made minButtonNum equal selectedPlayer, so the flag clears on the next frame.
			SetCurrentBoatInfo(minButtonNum);
		} else {
			// Check if we are very close to where we want to be.
			if (autoSlide && minButtonNum == selectedPlayer) {
				autoSlide = false;
			}
		}
	}

	void SetCurrentBoatInfo(int boatIndex) {
		boatName.text = SmartLocalization.LanguageManager.Instance.GetTextValue(itemList[boatIndex].localisationKey); 

		// checkItemPurchased also refreshes the unlocked-count label as a side effect.
		if (itemList [boatIndex].locked && !checkItemPurchased (boatIndex)) {
			selectPlayerButtonText.text = buynowText;
			padlock.SetActive (true);
		} else {
			selectPlayerButtonText.text = selectBoatText;
			padlock.SetActive (false);
		}
	}

	void SetScrollPosition() {
		autoSlide = true;
		minButtonNum = selectedPlayer;
		RectTransform panel = contentPanel.GetComponent<RectTransform>();
		// Same formula as LerpToButton, but it jumps there at once. For example, with 5 buttons
		// 100 wide, buttonOffset is 250 and index 2 gives 250 - 200 - 50 = 0.
		float newX = buttonOffset - buttonWidth * minButtonNum - buttonWidth/2;
		Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
		SetCurrentBoatInfo (minButtonNum);
	}

	public void ShowPlayerSelect() {
		SetScrollPosition ();
		UpdateUnlockedCountText ();
	}

	public void SelectPlayer() {
		if (itemList [minButtonNum].locked && !checkItemPurchased(minButtonNum)) {
			// On other platforms, tapping a locked, unowned boat does nothing.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				Soomla.Store.StoreInventory.BuyItem (itemList [minButtonNum].item_id);
			}
		} else {
			SetPlayer (minButtonNum);
			PlayerPrefs.SetInt("CurrentPlayer", minButtonNum);

			canvas.GetComponent<MenuManager>().ShowMenu(titleScreen);		
		}
	}

	void SetPlayer(int boatIndex) {
		selectedPlayer = boatIndex;
		PlayerPrefs.SetInt ("CurrentPlayer", minButtonNum); 
	}

	void PopulateList() {
		foreach(var item in itemList) {
			GameObject newButton = Instantiate(button);
			PlayerButton playerButton = newButton.GetComponent<PlayerButton>();
			playerButton.icon.sprite = item.icon;
			newButton.transform.SetParent(contentPanel, false);
			item.button = newButton;
		}
		// Integer arithmetic: 5 items at width 100 give 250, and 3 items at width 101 give 151
		// after truncation.
		buttonOffset = itemList.Count * (int)buttonWidth / 2;
		contentPanel.GetComponent<HorizontalLayoutGroup> ().CalculateLayoutInputHorizontal ();
		minButtonNum = 0;
	}

	void LerpToButton(int button) {
		float newX = buttonOffset - buttonWidth * button - buttonWidth/2;
		RectTransform panel = contentPanel.GetComponent<RectTransform>();

		// Each frame covers a fraction of the remaining gap (about 0.17 at 60 fps), so the panel
		// slows as it nears the target.
		float newXPos = Mathf.Lerp(panel.anchoredPosition.x, newX, Time.deltaTime *10f);  
		Vector2 newPosition = new Vector2(newXPos,panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}

	public void StartDrag() {
		dragging = true;
	}
	
	public void EndDrag() {
		dragging = false;
	}

	/// <summary>
	/// Picks uniformly among items whose locked flag is set, whether or not they are already owned.
	/// Random.Range with ints excludes the upper bound.
	/// </summary>
	public Item UnlockRandomItem() {
		// Get a list of items that are still locked
		List<int> lockedItems = new List<int> ();
		for (int i = 0; i < itemList.Count; i++) {
			if (itemList[i].locked) {
				lockedItems.Add(i);
			}
		}
		
		// Randomly select a boat from it too
		int randomLockedItem = Random.Range (0, lockedItems.Count);
		
		// Mark it as unlocked
		UnlockItem (lockedItems [randomLockedItem]);
		// Returns the item itself so the caller can show its icon and name.
		return itemList[lockedItems [randomLockedItem]];
	}

	public int LockedItemCount() {
		int count = 0;
		for (int i = 0; i < itemList.Count; i++) {
			if (itemList[i].locked) {
				count++;
			}
		}
		return count;
	}
	
	void UpdateUnlockedCountText() {
		// For example, 6 items with 2 locked boats owned show "3/6".
		int unlockedItems = 1; // Always have 1 default
		for (int i = 0; i < itemList.Count; i++) {
			if (itemList[i].locked && Soomla.Store.StoreInventory.GetItemBalance(itemList[i].item_id)>0) {
				unlockedItems++;
			}
		}
		unlockedCountText.text = unlockedItems.ToString() + "/" + itemList.Count.ToString ();
	}

	/// <summary>
	/// Also makes the unlocked boat the current choice. A store unit is given only when the balance
	/// is below 1, and the new-boat marker shows only then.
	/// </summary>
	void UnlockItem(int boatIndex) {
		selectedPlayer = boatIndex;
		
		// Check if this was an unlocked item
		int itemBalance = Soomla.Store.StoreInventory.GetItemBalance(itemList[boatIndex].item_id);
		if (itemBalance < 1) {
			// Enable the new boat icon, as it wasn't previously unlocked
			newBoatText.SetActive(true);
			
			// Give the user this item
			Soomla.Store.StoreInventory.GiveItem(itemList[boatIndex].item_id, 1);
		} else {
			// Disable the new flag
			newBoatText.SetActive(false);
		}
	}

	// Get the player prefab depending on what currently selected
	public GameObject ReturnPlayerPrefab() {
		// Uses selectedPlayer, the confirmed or unlocked choice, not the highlighted button.
		return itemList [selectedPlayer].playerPrefab;
	}
	// Check if an item has been purchased or not
	public bool checkItemPurchased(int boatIndex) {
		// Update the unlocked count
		UpdateUnlockedCountText ();
		
		int itemBalance = Soomla.Store.StoreInventory.GetItemBalance(itemList[boatIndex].item_id);
		if (itemBalance > 0) {
			return true;
		}
		return false;
	}

	private void OnChangeLanguage(SmartLocalization.LanguageManager thisLanguageManager) {
		// Cached so SetCurrentBoatInfo can swap labels without another lookup, then the current
		// boat is redrawn in the new language.
		buynowText = SmartLocalization.LanguageManager.Instance.GetTextValue("playerselect.button.buynow");
		selectBoatText = SmartLocalization.LanguageManager.Instance.GetTextValue("playerselect.button.select");
		SetCurrentBoatInfo(minButtonNum);
	}

	/// <summary>
	/// StoreManager's onMarketPurchase sends this message by name. The label refreshes only once
	/// the highlighted boat's balance is positive.
	/// </summary>
	public void UpdateItemOnMarketPurchase () {
		// Update the unlocked count
		UpdateUnlockedCountText ();

		int itemBalance = Soomla.Store.StoreInventory.GetItemBalance(itemList[minButtonNum].item_id);
		if (itemBalance > 0) {
			SetCurrentBoatInfo(minButtonNum);
		}
	}
}

using UnityEngine;
using Soomla.Store;
using Soomla;
using Grow.Sync;
using Grow.Highway;
using Grow;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {

	// GUI
	public Text currencyBalance;

	public GameObject loadingIndicator;
	public GameObject restorePurchasesButton;

	// Use this for initialization
	void Start () {

		// Balance events keep the coin label current after the first read at the end of Start.
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		
		// Catch google events - for the consume method to work.
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
		
		Debug.Log ("Shouldn't be running this!");

		// GROW
		HighwayEvents.OnGrowSyncInitialized += onGrowSyncInitalized;
		HighwayEvents.OnModelSyncFinished += onModelSyncFinished;
		HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
		
		// Highway is initialized first; GrowSync and then the store follow it.
		GrowHighway.Initialize(); // Initilize Highway to create your "fingerprint"
		
		// Account for Highway users - don't automatically sync state, antural first post-install session
		bool autoSyncOnInitialization = true;
		bool disableAutoSyncOnFirstOpen = true;
		// Auto sync is on, but it is skipped on the first open after install.
		GrowSync.Initialize(autoSyncOnInitialization, disableAutoSyncOnFirstOpen);
		
		// Default IAP service - initialize this
		SoomlaStore.Initialize(new FishingFrenzyAssets());
		
		// Set our balance amounts
		currencyBalance.text = StoreInventory.GetItemBalance("fishing_coin_currency").ToString ();
		restorePurchasesButton.SetActive(false);
	}

	// The store's events are static: a destroyed StoreManager must leave them.
	void OnDestroy () {
		StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
		StoreEvents.OnRestoreTransactionsStarted -= onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
		StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
		StoreEvents.OnMarketPurchaseDeferred -= onMarketPurchaseDeferred;
		HighwayEvents.OnGrowSyncInitialized -= onGrowSyncInitalized;
		HighwayEvents.OnModelSyncFinished -= onModelSyncFinished;
		HighwayEvents.OnStateSyncFinished -= onStateSyncFinished;
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		// Only the coin currency updates the label; other currencies are ignored.
		switch (virtualCurrency.ID) {
		case "fishing_coin_currency": 
			currencyBalance.text = balance.ToString();
			break;
		}
	}

	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
		SoomlaUtils.LogDebug("TAG", good.ID + " now has a balance of " + balance);
	}

	// Grow events
	public void onGrowSyncInitalized() {
	}

	public void onModelSyncFinished(IList<string> modules) {
	}

	public void onStateSyncFinished(IList<string> changedComponents, IList<string> failedComponents) {
	}
	
	// Soomla events
	public void onRestoreTransactionsStarted() {
		LoadingIndicator (true);
	}
	
	public void onRestoreTransactionsFinished(bool success) {
		LoadingIndicator (false);
	}
	
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
		LoadingIndicator (true);
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		LoadingIndicator (false);
	
		// Send a message to update the store item display - to see if it's still available for purchase
		SendMessage ("UpdateItemOnMarketPurchase");
	}
	
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		LoadingIndicator (false);
	}
	
	public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload) {
		LoadingIndicator (false);
	}

	public void RestorePurchases() {
		Soomla.Store.SoomlaStore.RestoreTransactions();
		// Shown immediately; onRestoreTransactionsFinished hides it again.
		loadingIndicator.SetActive (true);
	}

	private void LoadingIndicator(bool state) {
		loadingIndicator.SetActive (state);
	}
}

// Stand-in for the Soomla in-app store (a billing service, not rebuilt): balances are kept in
// PlayerPrefs, in memory, and the market answers every purchase unpaid, a second later.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla {
	public static class SoomlaUtils {
		public static void LogDebug(string tag, string message) {
			Debug.Log(tag + ": " + message);
		}
	}
}

namespace Soomla.Store {
	public interface IStoreAssets {
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
	}

	public class VirtualItem {
		public string ID;

		/// <summary>
		/// Unlike Soomla, whose items keep their name and description, this stub keeps only the
		/// item ID.
		/// </summary>
		public VirtualItem(string name, string description, string itemId) {
			ID = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		/// <summary>
		/// The product ID and price are ignored here, where Soomla keeps them as the good's market
		/// item.
		/// </summary>
		public PurchaseWithMarket(string productId, double price) {
		}
	}

	public class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public static class StoreEvents {
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred = delegate { };
	}

	public static class SoomlaStore {
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		/// <summary>Only a test's own call sets this; the market then answers paid.</summary>
		public static bool marketAnswersPaidForTests;

		public static void Initialize(IStoreAssets storeAssets) {
			items = storeAssets.GetCurrencies().Concat<VirtualItem>(storeAssets.GetGoods()).ToDictionary(i => i.ID);
		}

		// The market answers a second later.
		public static void RestoreTransactions() {
			StoreEvents.OnRestoreTransactionsStarted();
			Host.Later(1, () => StoreEvents.OnRestoreTransactionsFinished(true));
		}

		internal static void Buy(PurchasableVirtualItem item) {
			StoreEvents.OnMarketPurchaseStarted(item);
			Host.Later(1, () => {
				if (!marketAnswersPaidForTests) {
					SoomlaUtils.LogDebug("Market", item.ID + " was not paid for");
					StoreEvents.OnMarketPurchaseCancelled(item);
					return;
				}
				StoreInventory.GiveItem(item.ID, 1);
				StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
			});
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance(string itemId) {
			return PlayerPrefs.GetInt("soomla." + itemId);
		}

		/// <summary>A negative amount takes away.</summary>
		public static void GiveItem(string itemId, int amount) {
			int balance = GetItemBalance(itemId) + amount;
			PlayerPrefs.SetInt("soomla." + itemId, balance);
			// An ID not in the catalogue still changes the saved balance here and raises no event,
			// where Soomla throws VirtualItemNotFoundException.
			SoomlaStore.items.TryGetValue(itemId, out VirtualItem item);
			if (item is VirtualCurrency currency)
				StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
			else if (item is VirtualGood good)
				StoreEvents.OnGoodBalanceChanged(good, balance, amount);
		}

		public static void BuyItem(string itemId) {
			SoomlaStore.Buy((PurchasableVirtualItem)SoomlaStore.items[itemId]);
		}
	}
}

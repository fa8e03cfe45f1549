using Soomla.Store;

/// <summary>
/// The store's catalogue: the coin currency, and one good bought through the market for each boat
/// in PlayerSelect's item list.
/// </summary>
public class FishingFrenzyAssets : IStoreAssets {

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] { new VirtualCurrency ("Coins", "Fishing coins", "fishing_coin_currency") };
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[] { Boat ("player1"), Boat ("player2"), Boat ("player3") };
	}

	static VirtualGood Boat(string itemId) {
		return new VirtualGood (itemId, "A boat", itemId, new PurchaseWithMarket (itemId, 0.99));
	}
}

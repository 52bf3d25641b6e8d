// Stand-in for the in-app billing wrapper (Purchaser): the store answers unpaid (unless a test's own call pays the next
// purchase); it has no prices unless a test sets them.
using System.Collections.Generic;
using Boomlagoon.JSON;

public class Purchaser
{
	static readonly Purchaser sInstance = new Purchaser();
	public static Purchaser Instance { get { return sInstance; } }

	// Price text per product id; only a test's own code fills it.
	public static readonly Dictionary<string, string> testPrices = new Dictionary<string, string>();

	// The game hands over its gold packages; no store is reached.
	public void Initialize(IEnumerator<KeyValuePair<string, JSONValue>> products) { }

	// Clears a pending transaction; there never is one.
	public void NoTransaction() { }

	static bool sPayNext;

	// Only a test's own code calls this: the next purchase is paid.
	public static void PayNext() { sPayNext = true; }

	// Buys the product: the store answers at once with paid and the receipt, or unpaid (false, no receipt).
	public void BuyProductID(string productId, System.Action<bool, string> onDone)
	{
		bool paid = sPayNext;
		sPayNext = false;
		onDone(paid, paid ? "receipt:" + productId : null);
	}

	// The store's price text for the product, or empty when the store has none.
	public string GetPrices(string productId)
	{
		string price;
		return productId != null && testPrices.TryGetValue(productId, out price) ? price : string.Empty;
	}
}

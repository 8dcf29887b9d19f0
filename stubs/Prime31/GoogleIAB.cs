// Stand-in for Prime31's GoogleIAB (Android billing). It answers unpaid: every purchase is cancelled and
// nothing is owned. Only a test may set testPayNextPurchase to let exactly one purchase through.
// No key is made or checked; events are raised at once, from the call.
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Google Play's response code for a purchase the user cancelled.
		const int BILLING_RESPONSE_USER_CANCELED = 1;

		// Set only by tests: the next purchase is paid, then the switch turns itself off.
		public static bool testPayNextPurchase;

		// The purchases paid and not yet consumed (none unless a test paid one), kept in memory for this
		// process: a new process, like each test's fresh start, begins with none.
		class Account
		{
			public List<GooglePurchase> owned = new List<GooglePurchase>();
		}
		static Account account;
		static List<GooglePurchase> owned { get { if (account == null) account = new Account(); return account.owned; } }
		static int orderSeq;

		// The key is not checked.
		public static void init(string publicKey)
		{
			GoogleIABManager.BillingSupported();
		}

		// Sku infos for the asked products; the purchases are only those paid and not consumed.
		public static void queryInventory(string[] skus)
		{
			var infos = new List<GoogleSkuInfo>();
			if (skus != null)
			{
				foreach (string s in skus)
				{
					if (!string.IsNullOrEmpty(s)) infos.Add(new GoogleSkuInfo { productId = s });
				}
			}
			GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned), infos);
		}

		public static void purchaseProduct(string sku)
		{
			purchaseProduct(sku, string.Empty);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (!testPayNextPurchase)
			{
				GoogleIABManager.PurchaseFailed("Purchase cancelled (billing stand-in)", BILLING_RESPONSE_USER_CANCELED);
				return;
			}
			testPayNextPurchase = false;
			orderSeq++;
			var p = new GooglePurchase();
			p.productId = sku;
			p.orderId = "standin.order." + orderSeq;
			p.purchaseToken = "standin.token." + orderSeq;
			p.developerPayload = developerPayload;
			p.originalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "productId", p.productId }, { "orderId", p.orderId }, { "purchaseToken", p.purchaseToken }, { "developerPayload", p.developerPayload } });
			// One per purchase, as a real signature is (the game and its server tell receipts apart by it).
			p.signature = "unsigned." + p.orderId;
			owned.Add(p);
			GoogleIABManager.PurchaseSucceeded(p);
		}

		// Consumes a paid purchase of that product; fails when none is owned.
		public static void consumeProduct(string sku)
		{
			GooglePurchase p = owned.Find(o => o.productId == sku);
			if (p == null)
			{
				GoogleIABManager.ConsumePurchaseFailed("Product not owned: " + sku);
				return;
			}
			owned.Remove(p);
			GoogleIABManager.ConsumePurchaseSucceeded(p);
		}
	}
}

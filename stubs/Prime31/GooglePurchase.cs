// Stand-in for Prime31's GooglePurchase (Android billing): one purchase as the store reports it.
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string purchaseToken;
		public string developerPayload;
		// The purchase data as JSON text, and its signature (a placeholder here: nothing is signed).
		public string originalJson;
		public string signature;

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", purchaseToken: " + purchaseToken + ", developerPayload: " + developerPayload;
		}
	}
}

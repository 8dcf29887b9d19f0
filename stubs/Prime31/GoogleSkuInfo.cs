// Stand-in for Prime31's GoogleSkuInfo (Android billing): a product the store knows.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;

		public override string ToString()
		{
			return "<GoogleSkuInfo> productId: " + productId;
		}
	}
}

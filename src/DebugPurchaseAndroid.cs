/*
 * Test panel for Google Play in-app billing through the Prime31 plugin. The on... button methods
 * reset result to a label and call one GoogleIAB function. The answer arrives later through a
 * GoogleIABManager event, and its handler hides the indicator and appends to result. Handlers are
 * attached in OnEnable and removed in OnDisable, so replies are shown only while this page is
 * enabled. productId, set from the dropdown, is the product that the real purchase and consume
 * buttons use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugPurchaseAndroid : MonoBehaviour {
	public Text			result;
	public Dropdown		ProductSelect;
	public Button		buttonRequestPurchase;
	/// <summary>
	/// Passed to GoogleIAB.init and echoed into result by onInitializeIAB.
	/// </summary>
	public string		key;
	/// <summary>
	/// Product ids offered in the dropdown and passed as a whole array to queryInventory.
	/// </summary>
	public string[] 	products;
	private string 		productId = string.Empty;
	

	// Use this for initialization
	void Start () {
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		if ( products != null ){
			// Defaults the selection to the first product, so the purchase buttons have an id
			// before the dropdown is touched.
			productId = products[0];
			for ( int i = 0; i < products.Length; ++i ){
				if ( products[i] != null && products[i].Length > 0 ){ 
					options.Add( new Dropdown.OptionData(products[i]) );
				}
			}
		}
		ProductSelect.options = options;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnSelect( int idx )
	{
		if ( products != null ){
			this.productId = products[idx];
		}
	}

	/// <summary>
	/// The same handlers are removed in OnDisable, which keeps one subscription per enable: a page
	/// enabled twice does not print each reply twice, and a disabled page receives none.
	/// </summary>
	void OnEnable()
	{
		Prime31.GoogleIABManager.billingSupportedEvent		+= billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent	+= billingNotSupportedEvent;
		Prime31.GoogleIABManager.queryInventorySucceededEvent	+= queryInventorySucceededEvent;
		Prime31.GoogleIABManager.queryInventoryFailedEvent	+= queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	+= purchaseCompleteAwaitingVerificationEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent		+= purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent		+= purchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent	+= consumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent	+= consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		Prime31.GoogleIABManager.billingSupportedEvent		-= billingSupportedEvent;
		Prime31.GoogleIABManager.billingNotSupportedEvent	-= billingNotSupportedEvent;
		Prime31.GoogleIABManager.queryInventorySucceededEvent	-= queryInventorySucceededEvent;
		Prime31.GoogleIABManager.queryInventoryFailedEvent	-= queryInventoryFailedEvent;
		Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	-= purchaseCompleteAwaitingVerificationEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent		-= purchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent		-= purchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent	-= consumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent	-= consumePurchaseFailedEvent;
	}
	
	public void onInitializeIAB()
	{
		Indicator.Show( false );
		result.text = "onInitializeIAB\n";
		result.text += key;
		Prime31.GoogleIAB.init( key );
	}
	
	void billingSupportedEvent()
	{
		Indicator.Hide();
		result.text += "\n\n---- billingSupportedEvent ----\n";
		result.text += "billingSupportedEvent";
	}

	void billingNotSupportedEvent( string error )
	{
		Indicator.Hide();
		result.text += "\n\n---- billingNotSupportedEvent ----\n";
		result.text += "billingNotSupportedEvent: " + error;
	}


	public void onQueryInventory()
	{
		Indicator.Show( false );
		result.text = "Query Inventory";
		// Queries the whole products array, not only productId.
		Prime31.GoogleIAB.queryInventory( products );
	}
	
	/// <summary>
	/// Appends the two counts, then each purchase and each SKU on its own line through their
	/// ToString.
	/// </summary>
	void queryInventorySucceededEvent( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus )
	{
		Indicator.Hide();
		result.text += "\n\n---- queryInventorySucceededEvent ----\n";
		result.text += string.Format( "total purchases: {0}, total skus: {1}", purchases.Count, skus.Count );
		if ( purchases != null ){
			foreach( Prime31.GooglePurchase p in purchases ){
				result.text += "\n";
				result.text += p;
			}
			result.text += "\n";
		}
		if ( skus != null ){
			foreach( Prime31.GoogleSkuInfo s in skus ){
				result.text += "\n";
				result.text += s;
			}
			result.text += "\n";
		}
	}
	
	void queryInventoryFailedEvent( string error )
	{
		Indicator.Hide();
		result.text += "\n\n---- queryInventoryFailedEvent ----\n";
		result.text += "queryInventoryFailedEvent: " + error;
	}

	public void onPurchaseRealProduct()
	{
		Indicator.Show( false );
		result.text = "purchaseProduct " + productId;
		// The second argument is sent as the developer payload with the purchase.
		Prime31.GoogleIAB.purchaseProduct( productId, "payload that gets stored and returned" );
	}
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Indicator.Hide();
		result.text += "\n\n---- purchaseCompleteAwaitingVerificationEvent ----\n";
		result.text += "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature;
	}
	
	void purchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		Indicator.Hide();
		result.text += "\n\n---- purchaseSucceededEvent ----\n";
		result.text += "purchaseSucceededEvent: " + purchase;
	}
	
	/// <summary>
	/// response is the numeric result code that came with the failure.
	/// </summary>
	void purchaseFailedEvent( string error, int response )
	{
		Indicator.Hide();
		result.text += "\n\n---- purchaseFailedEvent ----\n";
		result.text += "purchaseFailedEvent: " + error + ", response: " + response;
	}

	public void onConsumeRealPurchase()
	{
		Indicator.Show( false );
		result.text = "consumeProduct " + productId;
		// Consumes by product id, after which Google Play lets the item be bought again.
		Prime31.GoogleIAB.consumeProduct( productId );
	}
	
	void consumePurchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		Indicator.Hide();
		result.text += "\n\n---- consumePurchaseSucceededEvent ----\n";
		result.text += "consumePurchaseSucceededEvent: " + purchase;
	}

	void consumePurchaseFailedEvent( string error )
	{
		Indicator.Hide();
		result.text += "\n\n---- consumePurchaseFailedEvent ----\n";
		result.text += "consumePurchaseFailedEvent: " + error;
	}

	public void onPurchaseTestProduct()
	{
		Indicator.Show( false );
		result.text = "GoogleIAB.purchaseProduct(\"android.test.purchased\")";
		// android.test.purchased is Google Play's reserved test id, which answers a purchase as
		// successful with no real charge.
		Prime31.GoogleIAB.purchaseProduct( "android.test.purchased" );
	}
	
	public void onConsumeTestPurchase()
	{
		Indicator.Hide();
		result.text = "GoogleIAB.consumeProduct(\"android.test.purchased\")";
		// Consuming the test item lets onPurchaseTestProduct run again, since an owned item cannot
		// be bought a second time.
		Prime31.GoogleIAB.consumeProduct( "android.test.purchased" );
	}
	
	public void onTestUnavailableItem()
	{
		Indicator.Hide();
		result.text = "GoogleIAB.purchaseProduct(\"android.test.item_unavailable\")";
		// android.test.item_unavailable is Google Play's reserved test id that answers as an
		// unavailable item.
		Prime31.GoogleIAB.purchaseProduct( "android.test.item_unavailable" );
	}


}

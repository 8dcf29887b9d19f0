/*
 * iOS counterpart of the Android purchase page that makes no store call. Start fills the product
 * dropdown from productIdentifiers, leaving out null or empty ids. The store methods from
 * GetCanMakePayments to DisplayAppStore only write their own name into result, and OnSelect shows
 * the chosen index without changing productId.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugPurchaseIOS : MonoBehaviour {
	public Text 		result;
	public Dropdown		ProductSelect;
	public Button		buttonRequestPurchase;
	public string[]		productIdentifiers;
	private string		productId = "<N/A>";
	
	
	// Use this for initialization
	void Start () {
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		if ( productIdentifiers != null ){
			// The first identifier becomes productId even if it is empty, because the emptiness
			// check only filters the dropdown.
			productId = productIdentifiers[0];
			for ( int i = 0; i < productIdentifiers.Length; ++i ){
				if ( productIdentifiers[i] != null && productIdentifiers[i].Length > 0 ){ 
					options.Add( new Dropdown.OptionData(productIdentifiers[i]) );
				}
			}
		}
		ProductSelect.options = options;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RequestPurchase()
	{
	}

	public void OnSelect( int idx )
	{
		result.text = "OnSelect " + idx;
	}

	public void GetCanMakePayments()
	{
		result.text = "GetCanMakePayments";
	}
	
	public void RequestProductData()
	{
		result.text = "RequestProductData";
	}
	
	public void RestoreCompletedTransactions()
	{
		result.text = "RestoreCompletedTransactions";
	}
	
	public void RefreshReceipt()
	{
		result.text = "RefreshReceipt";
	}
	
	public void GetSavedTransactions()
	{
		result.text = "GetSavedTransactions";
	}
	
	public void TurnOffAutoConfirmationOfTransactions()
	{
		result.text = "TurnOffAutoConfirmationOfTransactions";
	}
	
	public void FinishAllPendingTransactions()
	{
		result.text = "FinishAllPendingTransactions";
	}


	public void CancelDownloads()
	{
		result.text = "CancelDownloads";
	}
	
	public void DisplayAppStore()
	{
		result.text = "DisplayAppStore";
	}

}

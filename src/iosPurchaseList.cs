/*
 * Keeps the iosPurchase records, finds one by receipt, and persists the list by rebuilding it as
 * JSON.
 */
using UnityEngine;
using System;
using zenlara;

public class iosPurchaseList : JSonBasedList<iosPurchase> {
	public iosPurchaseList(): base( "iosPurchaseList" ) {
	}

	// ==========================================================================
	public iosPurchase FindByReceipt( string receipt ) {
		return Find( (i) => i.receipt.Equals(receipt) );
	}

	/// <summary>
	/// Builds {"iosPurchaseList": [each element's CreateJSON()]}, passes it to the list's own
	/// ParseJSON, and only then calls Save; always returns true.
	/// </summary>
	public bool SavePurchaseList() {
		JSONObject jsonArray = new JSONObject( JSONObject.Type.ARRAY );
		foreach( var i in this ) {
			jsonArray.Add( i.CreateJSON() );
		}

		JSONObject json = new JSONObject();
		json.AddField( "iosPurchaseList", jsonArray );

		ParseJSON( json );

		Save();

		return true;

	}
}

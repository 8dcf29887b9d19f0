/*
 * Records one iOS purchase as a transaction ID plus receipt, and converts it to and from JSON with
 * matching key names, so CreateJSON output can be read back by ParseJSON.
 */
using UnityEngine;
using System;
using zenlara;

public class iosPurchase : IJsonBasedObject {
	public long	purchaseTransactionId;	// 決済トランザクションID
	public string receipt = string.Empty;

	public iosPurchase() {
	}

	/// <summary>
	/// Identity is the receipt alone, so two purchases with different transaction IDs but equal
	/// receipts match.
	/// </summary>
	public bool Match(iosPurchase other) {
		return receipt.Equals(other.receipt);
	}

	public JSONObject CreateJSON() {
		JSONObject jo = new JSONObject();
		jo.AddField("purchaseTransactionId", purchaseTransactionId);
		jo.AddField("receipt", receipt);

		return jo;
	}

	/// <summary>
	/// A null object returns false; absent keys keep their prior values.
	/// </summary>
	public bool ParseJSON(JSONObject jo) {
		if( jo == null ) { return false; }

		if( jo.HasField("purchaseTransactionId") ) {
			purchaseTransactionId = (long)jo.GetField("purchaseTransactionId").n;
		}

		if( jo.HasField("receipt") ) {
			receipt = jo.GetField("receipt").str;
		}

		return true;
	}

	public override string ToString () {
		string s = "iosPurchase:\n";
		s += "{\n";
		s += " purchaseTransactionId = " + purchaseTransactionId + "\n";
		s += " receipt = " + receipt + "\n";
		s += "}\n";
		return s;
	}
}

/*
 * Holds one receipt and status pair read from JSON. ParseJSON copies whichever of the two keys is
 * present and leaves the other field as it was.
 */
using UnityEngine;
using zenlara;

public class DistIosPurchaseResult : IJsonBasedObject {
	public string receipt;
	public int status;

	public DistIosPurchaseResult() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// Both keys are optional, so a result holding only a status keeps receipt null.
		if( jo.HasField("receipt") ) {
			receipt = jo.GetField("receipt").str;
		}

		if( jo.HasField("status") ) {
			status = (int)jo.GetField("status").n;
		}

		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "distIosPurchaseResult:" + "{\n";
		s += " receipt=" + receipt + "\n";
		s += " status=" + status + "\n";
		s += "}\n";
		return s;
	}


}

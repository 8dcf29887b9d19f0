/*
 * Wraps a single area ID read from JSON.
 */
using UnityEngine;
using zenlara;

public class userArea : IJsonBasedObject {
	public int	areaId;				// エリアID

	public userArea() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// The areaId key is required; its number is truncated to int, and the method returns true
		// after reading it.
		areaId = (int)jo.GetField("areaId").n;

		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "userStage:\n";
		s += "{\n";
		s += " areaId = " + areaId + "\n";
		s += "}\n";

		return s;
	}
};

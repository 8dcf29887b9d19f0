using UnityEngine;
using zenlara;

/// <summary>
/// The "new" badge count of one icon type.
/// </summary>
public class userIconBudge : IJsonBasedObject {
	public int	iconType;	// アイコン種別
	public int	cnt;		// 新着数

	public userIconBudge() {
	}

	public bool ParseJSON(JSONObject jo) {
		iconType = (int)jo.GetField("iconType").n;
		cnt = (int)jo.GetField("cnt").n;
		return true;
	}

	public override string ToString () {
		string s = "userIconBudge:\n";
		s += "{\n";
		s += " iconType = " + iconType + "\n";
		s += " cnt = " + cnt + "\n";
		s += "}\n";
		return s;
	}
};

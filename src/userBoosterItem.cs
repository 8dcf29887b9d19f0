using UnityEngine;
using zenlara;

/// <summary>
/// How many of one booster item the user holds.
/// </summary>
public class userBoosterItem : IJsonBasedObject {
	public int	boosterItemId;	// ブースターアイテムID
	public int	cnt;			// 所持数

	public userBoosterItem() {
	}

	public bool ParseJSON(JSONObject jo) {
		boosterItemId = (int)jo.GetField("boosterItemId").n;
		cnt = (int)jo.GetField("cnt").n;
		return true;
	}

	public override string ToString () {
		string s = "userBoosterItem:\n";
		s += "{\n";
		s += " boosterItemId = " + boosterItemId + "\n";
		s += " cnt = " + cnt + "\n";
		s += "}\n";
		return s;
	}
};

/*
 * Holds one friend's summary (user ID, name, rank, character, last-login text) read from JSON,
 * plus a multi-line text dump.
 */
using UnityEngine;
using zenlara;

public class useFriend : IJsonBasedObject {
	public string			friendUserId;	// プレイヤーID
	public string			playerName;		// プレイヤー名
	public int				rank;			// ランク
	public int				characterId;	// キャラクター
	public string			lastLoginMsg;	// ログイン最終ログイン情報

	public useFriend() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// All five keys are required and read without HasField; strings come from .str and numbers
		// are truncated to int. The method itself never returns false.
		friendUserId = jo.GetField("friendUserId").str;
		playerName = jo.GetField("playerName").str;
		rank = (int)jo.GetField("rank").n;
		characterId = (int)jo.GetField("characterId").n;
		lastLoginMsg = jo.GetField("lastLoginMsg").str;
		return true;
	}
	
	// ==========================================================================
	public override string ToString () {
		string s = "useFriend:\n";
		s += "{\n";
		s += " friendUserId = " + friendUserId + "\n";
		s += " playerName = " + playerName + "\n";
		s += " rank = " + rank + "\n";
		s += " characterId = " + characterId + "\n";
		s += " lastLoginMsg = " + lastLoginMsg + "\n";
		s += "}\n";

		return s;
	}
};

/*
 * Holds the summary of a user behind a friend application, read from JSON, with the same
 * five-field layout as useFriend but keyed by applyUserId.
 */
using UnityEngine;
using zenlara;

public class useFriendApplication : IJsonBasedObject {
	// Friend status of a searched user (searchFriend's status; wait is also applyFriend's screenType).
	public enum STATUS { none = 0, wait = 1, already = 2 }

	public string	applyUserId;	// 簡易ユーザー情報 ユーザーID
	public string	playerName;		// 簡易ユーザー情報 プレイヤー名
	public int		rank;			// 簡易ユーザー情報 ランク
	public int		characterId;	// 簡易ユーザー情報 キャラクター
	public string	lastLoginMsg;	// 簡易ユーザー情報 ログイン最終ログイン情報

	public useFriendApplication() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// Every key must be present; unlike useFriend, the ID comes from applyUserId, so the two
		// JSON shapes are not interchangeable. Returns true once it finishes.
		applyUserId = jo.GetField("applyUserId").str;
		playerName = jo.GetField("playerName").str;
		rank = (int)jo.GetField("rank").n;
		characterId = (int)jo.GetField("characterId").n;
		lastLoginMsg = jo.GetField("lastLoginMsg").str;
		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "useFriendApplication:\n";
		s += "{\n";
		s += " applyUserId = " + applyUserId + "\n";
		s += " playerName = " + playerName + "\n";
		s += " rank = " + rank + "\n";
		s += " characterId = " + characterId + "\n";
		s += " lastLoginMsg = " + lastLoginMsg + "\n";
		s += "}\n";

		return s;
	}
};

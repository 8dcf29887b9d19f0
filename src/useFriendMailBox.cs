/*
 * Holds the header of one friend mail (sequence number, sender, title, read flag, receive time)
 * read from JSON. It prints the receive time both raw and converted to a date.
 */
using UnityEngine;
using zenlara;

public class useFriendMailBox : IJsonBasedObject {
	public long		mailSeq;		// メール固有番号
	public string	sendUserId;		// 送信元ユーザー
	public string	playerName;		// プレイヤー名
	public int		characterId;	// キャラクター
	public string	title;			// 件名
	public bool		isRead;			// 既読フラグ
	public long		receiveDt;		// 受信日時

	public useFriendMailBox() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// All seven keys are required; mailSeq and receiveDt take the number without a cast, and
		// the rest become strings, an int and a bool.
		mailSeq = jo.GetField("mailSeq").n;
		sendUserId = jo.GetField("sendUserId").str;
		playerName = jo.GetField("playerName").str;
		characterId = (int)jo.GetField("characterId").n;
		title = jo.GetField("title").str;
		isRead = jo.GetField("isRead").b;
		receiveDt = jo.GetField("receiveDt").n;

		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "useFriendMailBox:\n";
		s += "{\n";
		s += " mailSeq = " + mailSeq + "\n";
		s += " sendUserId = " + sendUserId + "\n";
		s += " playerName = " + playerName + "\n";
		s += " characterId = " + characterId + "\n";
		s += " title = " + title + "\n";
		s += " isRead = " + isRead + "\n";
		// Shows both the raw server value and the result of Utility.ServerTimeToDateTime, without
		// the ToLocalTime step that the auction dump applies.
		s += " receiveDt = " + receiveDt + "[" + Utility.ServerTimeToDateTime(receiveDt) + " ]\n";
		s += "}\n";

		return s;
	}
};

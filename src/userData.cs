using System;
using UnityEngine;

/// <summary>
/// The player's basic record, read from the "userData" object of a reply.
/// </summary>
public class userData
{
	public string	playerName;				// プレイヤー名
	public string	mailAddress;			// 登録メールアドレス
	public int		rank;					// ランク
	public int		actionPoint;			// AP
	public int		maxActionPoint;			// 最大AP
	public int		crystal;				// 水晶
	public int		magicCrystal;			// 魔水晶
	public int		paidMagicCrystal;		// 魔水晶(有償)
	public int		magicPower;				// 魔力
	public int		prepaidMagicPower;		// ブースターに使える魔力
	public long		characterSerialNo;		// 使用中の武将固有番号
	public int		friendCnt;				// フレンド数
	public int		maxFriendCnt;			// 最大フレンド数
	public int		maxCostumeCnt;			// 最大衣装所持数
	public int		maxPresentBoxCnt;		// プレゼントボックス最大数

	// Client only: the magic power of the boosters chosen for the next run (not in the JSON).
	public int		prepaymentMagicPower;

	// True once a reply has filled this record.
	public bool		isInited = false;

	public userData() {
	}

	// ==========================================================================
	/// <summary>
	/// Takes the whole reply and reads its "userData" object; every field is required.
	/// </summary>
	public bool ParseJSON(JSONObject json) {
		try {
			JSONObject jo = json.GetField("userData");
			playerName = jo.GetField("playerName").str;
			mailAddress = jo.GetField("mailAddress").str;
			rank = (int)jo.GetField("rank").n;
			actionPoint = (int)jo.GetField("actionPoint").n;
			maxActionPoint = (int)jo.GetField("maxActionPoint").n;
			crystal = (int)jo.GetField("crystal").n;
			magicCrystal = (int)jo.GetField("magicCrystal").n;
			paidMagicCrystal = (int)jo.GetField("paidMagicCrystal").n;
			magicPower = (int)jo.GetField("magicPower").n;
			prepaidMagicPower = (int)jo.GetField("prepaidMagicPower").n;
			characterSerialNo = jo.GetField("characterSerialNo").n;
			friendCnt = (int)jo.GetField("friendCnt").n;
			maxFriendCnt = (int)jo.GetField("maxFriendCnt").n;
			maxCostumeCnt = (int)jo.GetField("maxCostumeCnt").n;
			maxPresentBoxCnt = (int)jo.GetField("maxPresentBoxCnt").n;
			isInited = true;
			return true;
		}
		catch (Exception e) {
			Debug.Log("userData.ParseJSON : " + e.ToString());
		}
		return false;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "userData:\n";
		s += "{\n";
		s += " playerName = " + playerName + "\n";
		s += " mailAddress = " + mailAddress + "\n";
		s += " rank = " + rank + "\n";
		s += " actionPoint = " + actionPoint + "\n";
		s += " maxActionPoint = " + maxActionPoint + "\n";
		s += " crystal = " + crystal + "\n";
		s += " magicCrystal = " + magicCrystal + "\n";
		s += " paidMagicCrystal = " + paidMagicCrystal + "\n";
		s += " magicPower = " + magicPower + "\n";
		s += " prepaidMagicPower = " + prepaidMagicPower + "\n";
		s += " prepaymentMagicPower = " + prepaymentMagicPower + "\n";
		s += " characterSerialNo = " + characterSerialNo + "\n";
		s += " friendCnt = " + friendCnt + "\n";
		s += " maxFriendCnt = " + maxFriendCnt + "\n";
		s += " maxCostumeCnt = " + maxCostumeCnt + "\n";
		s += " maxPresentBoxCnt = " + maxPresentBoxCnt + "\n";
		s += "}\n";
		return s;
	}
};

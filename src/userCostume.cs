/*
 * Holds one costume the user owns, as a reply sends it. ParseJSON copies twelve fields from one
 * JSON object: nine numbers, three of them base values and six stat bonuses, plus three flags.
 * ToString prints them one per line. The serial tells this copy apart from other owned costumes of
 * the same costumeId. userCharacter's worn-costume slots store serials, and
 * userCostumeList.FindBySerial resolves them back to entries of this type.
 */
using UnityEngine;
using zenlara;

/// <summary>
/// A costume the user owns, with its plus value, bonuses and flags.
/// </summary>
public class userCostume : IJsonBasedObject {
	/// <summary>
	/// Stored from n with no int cast, unlike the other numbers, so a serial keeps the full range
	/// of n.
	/// </summary>
	public long		costumeSerialNo;	// 武将衣装固有番号
	public int		costumeId;			// 武将衣装ID
	/// <summary>
	/// userCostumeList's PLUS order sorts on this value, highest first.
	/// </summary>
	public int		plus;				// 衣装＋値
	public int		bonusScore;			// スコアボーナス
	public int		bonusStamina;		// スタミナボーナス
	public int		bonusPower;			// パワーボーナス
	public int		bonusSpeed;			// スピードボーナス
	public int		bonusBoost;			// ブーストボーナス
	public int		bonusLuck;			// ラックボーナス
	public bool		isEquip;			// 装備中
	public bool		isNew;				// 新着
	public bool		isProtect;			// プロテクト

	public userCostume() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		costumeSerialNo = jo.GetField("costumeSerialNo").n;
		costumeId = (int)jo.GetField("costumeId").n;
		plus = (int)jo.GetField("plus").n;
		bonusScore = (int)jo.GetField("bonusScore").n;
		bonusStamina = (int)jo.GetField("bonusStamina").n;
		bonusPower = (int)jo.GetField("bonusPower").n;
		bonusSpeed = (int)jo.GetField("bonusSpeed").n;
		bonusBoost = (int)jo.GetField("bonusBoost").n;
		bonusLuck = (int)jo.GetField("bonusLuck").n;
		isEquip = jo.GetField("isEquip").b;
		isNew = jo.GetField("isNew").b;
		isProtect = jo.GetField("isProtect").b;
		// There is no false return, so callers cannot learn from the result whether a field was
		// missing.
		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "userCostume:\n";
		s += "{\n";
		s += " costumeSerialNo = " + costumeSerialNo + "\n";
		s += " costumeId = " + costumeId + "\n";
		s += " plus = " + plus + "\n";
		s += " bonusScore = " + bonusScore + "\n";
		s += " bonusStamina = " + bonusStamina + "\n";
		s += " bonusPower = " + bonusPower + "\n";
		s += " bonusSpeed = " + bonusSpeed + "\n";
		s += " bonusBoost = " + bonusBoost + "\n";
		s += " bonusLuck = " + bonusLuck + "\n";
		s += " isEquip = " + isEquip + "\n";
		s += " isNew = " + isNew + "\n";
		s += " isProtect = " + isProtect + "\n";
		s += "}\n";
		return s;
	}
};

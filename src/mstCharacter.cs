/*
 * Holds one character master row. ParseJSON copies eight fields from one JSON object: six numbers
 * narrowed to int, one string and one boolean. ToString prints them as a single brace-wrapped
 * entry.
 */
using UnityEngine;

/// <summary>
/// Character master row.
/// </summary>
public class mstCharacter : zenlara.IJsonBasedObject
{
	/// <summary>武将ID</summary>
	public int characterId;
	/// <summary>名前</summary>
	public string characterName;
	/// <summary>性別 (mstCostume.wearSexType と比較)</summary>
	public int sexType;
	/// <summary>最大レベル</summary>
	public int maxLevel;
	/// <summary>魔法ID (mstCharacterMagic)</summary>
	public int magicId;
	/// <summary>オート魔法ID (mstCharacterAutoMagic)</summary>
	public int autoMagicId;
	/// <summary>購入できるか</summary>
	public bool canBuy;
	/// <summary>購入価格（水晶）</summary>
	public int buyCrystal;

	public mstCharacter() { }

	public bool ParseJSON(JSONObject jo)
	{
		characterId = (int)jo.GetField("characterId").n;
		characterName = jo.GetField("characterName").str;
		sexType = (int)jo.GetField("sexType").n;
		maxLevel = (int)jo.GetField("maxLevel").n;
		magicId = (int)jo.GetField("magicId").n;
		autoMagicId = (int)jo.GetField("autoMagicId").n;
		// canBuy is the only field read through the b member; every other number goes through n
		// and an int cast.
		canBuy = jo.GetField("canBuy").b;
		buyCrystal = (int)jo.GetField("buyCrystal").n;
		// No path returns false, so a true result does not by itself show that every field was
		// present.
		return true;
	}

	public override string ToString()
	{
		string str = "{ ";
		str += "characterId = " + characterId + ", ";
		str += "characterName = " + characterName + ", ";
		str += "sexType = " + sexType + ", ";
		str += "maxLevel = " + maxLevel + ", ";
		str += "magicId = " + magicId + ", ";
		str += "autoMagicId = " + autoMagicId + ", ";
		str += "canBuy = " + canBuy + ", ";
		str += "buyCrystal = " + buyCrystal + ", ";
		// Each entry ends with "}," and a newline, so rows appended one after another print one
		// per line.
		str += "},\n";
		return str;
	}
};

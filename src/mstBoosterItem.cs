using UnityEngine;

/// <summary>
/// Booster item master row. magicCost is the magic power it takes for a run, stored negative (the
/// pre-run check adds it to the balance).
/// </summary>
public class mstBoosterItem : zenlara.IJsonBasedObject
{
	/// <summary>ブースターアイテムID</summary>
	public int boosterItemId;
	/// <summary>名前</summary>
	public string boosterItemName;
	/// <summary>使用魔力</summary>
	public int magicCost;
	/// <summary>効果説明</summary>
	public string effectDescription;

	public mstBoosterItem() { }

	public bool ParseJSON(JSONObject jo)
	{
		boosterItemId = (int)jo.GetField("boosterItemId").n;
		boosterItemName = jo.GetField("boosterItemName").str;
		magicCost = (int)jo.GetField("magicCost").n;
		effectDescription = jo.GetField("effectDescription").str;
		return true;
	}

	public override string ToString()
	{
		string str = "{ ";
		str += "boosterItemId = " + boosterItemId + ", ";
		str += "boosterItemName = " + boosterItemName + ", ";
		str += "magicCost = " + magicCost + ", ";
		str += "effectDescription = " + effectDescription + ", ";
		str += "},\n";
		return str;
	}
};

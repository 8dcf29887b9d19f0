/*
 * Stage item master data: each entry is read from JSON with ID, name, type, effect value, result
 * score and effect description, and the list is searched by stageItemId.
 */
using UnityEngine;
using zenlara;

public class mstStageItem : IJsonBasedObject
{
	public int stageItemId;
	public string stageItemName;
	public int stageItemType;
	public int effect;
	public int resultScore;
	public string effectDescription;

	public mstStageItem()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		// Every key is read without a HasField check, so each must be present; numeric fields are
		// cast to int, so fractions are dropped.
		this.stageItemId = (int)jo.GetField("stageItemId").n;
		this.stageItemName = jo.GetField("stageItemName").str;
		this.stageItemType = (int)jo.GetField("stageItemType").n;
		this.effect = (int)jo.GetField("effect").n;
		this.resultScore = (int)jo.GetField("resultScore").n;
		this.effectDescription = jo.GetField("effectDescription").str;

		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += "stageItemId = " + this.stageItemId + ", ";
		ret += "stageItemName = " + this.stageItemName + ", ";
		ret += "stageItemType = " + this.stageItemType + ", ";
		ret += "effect = " + this.effect + ", ";
		ret += "resultScore = " + this.resultScore + ", ";
		ret += "effectDescription = " + this.effectDescription + ", ";
		ret += "},\n";
		return ret;
	}
}

public class mstStageItemList : JSonBasedList<mstStageItem>
{
	public mstStageItemList() : base("mstStageItemList")
	{
	}

	public mstStageItem FindById(int stageItemId)
	{
		// Looks up by stageItemId alone; type and effect play no part.
		return Find(i => i.stageItemId == stageItemId);
	}
}

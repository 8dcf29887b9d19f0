/*
 * Stage master data: each entry is read from JSON with stage, area and world IDs and two names,
 * and the list is searched by all three IDs together.
 */
using UnityEngine;
using zenlara;

/// <summary>
/// ステージマスター.
/// </summary>
public class mstStage : IJsonBasedObject
{
	public int stageId;
	public int areaId;
	public int worldId;
	public string stageName;
	public string stageDetailName;

	public mstStage()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		// Every key is read without a HasField check, so each must be present in every stage
		// entry.
		this.stageId = (int)jo.GetField("stageId").n;
		this.areaId = (int)jo.GetField("areaId").n;
		this.worldId = (int)jo.GetField("worldId").n;
		this.stageName = jo.GetField("stageName").str;
		this.stageDetailName = jo.GetField("stageDetailName").str;

		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += " stageId = " + this.stageId + ", ";
		ret += " areaId = " + this.areaId + ", ";
		ret += " worldId = " + this.worldId + ", ";	
		ret += " stageName = " + this.stageName + ", ";		
		ret += " stageDetailName = " + this.stageDetailName + ", ";
		ret += "},\n";
		return ret;
	}
}

public class mstStageList : JSonBasedList<mstStage>
{
	public mstStageList() : base("mstStageList")
	{
	}

	// IDで検索.
	public mstStage FindById(int worldId,int areaId, int stageId)
	{
		// All three IDs must match, so a stageId that exists only under a different world or area
		// is not found.
		return Find(i => i.worldId == worldId && i.areaId == areaId && i.stageId == stageId);
	}
}

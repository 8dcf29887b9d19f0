/*
 * Holds one area master row, which mstAreaList finds by the pair worldId and areaId, not by areaId
 * alone. ParseJSON fills it from one JSON object and returns true on every path.
 */
using UnityEngine;
using zenlara;

/// <summary>
/// エリアマスター.
/// </summary>
public class mstArea : IJsonBasedObject
{
	public int worldId;
	public int areaId;
	public string areaName;

	public mstArea()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		this.worldId = (int)jo.GetField("worldId").n;
		this.areaId = (int)jo.GetField("areaId").n;
		this.areaName = jo.GetField("areaName").str;
		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += " worldId = " + this.worldId + ", ";
		ret += " areaId = " + this.areaId + ", ";
		ret += " areaName = " + this.areaName + ", ";
		ret += "},\n";
		return ret;
	}
}

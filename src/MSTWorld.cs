/*
 * World master data: each entry is read from JSON with worldId, worldType and worldName, and the
 * list only collects them.
 */
using UnityEngine;
using zenlara;

public class mstWorld : IJsonBasedObject
{
	public int worldId;
	public int worldType;
	public string worldName;

	public mstWorld()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		// All three keys are read without a HasField check, so each must be present.
		this.worldId = (int)jo.GetField("worldId").n;
		this.worldType = (int)jo.GetField("worldType").n;
		this.worldName = jo.GetField("worldName").str;

		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += " worldId = " + this.worldId + ",";
		ret += " worldType = " + this.worldType + ",";
		ret += " worldName = " + this.worldName + ",";		
		ret += "},\n";
		return ret;
	}
}

public class mstWorldList : JSonBasedList<mstWorld>
{
	public mstWorldList() : base("mstWorldList")
	{
	}

}

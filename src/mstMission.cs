/// <summary>
/// Holds one mission row from JSON. It has an identity, a mission type, a clear type with three
/// numeric parameters, and a reward given by type, id and count. ParseJSON reads the eleven fields
/// by name and returns true when it finishes, and mstMissionList adds lookup by missionId. Nothing
/// here decides how the clear parameters are used.
/// </summary>
public class mstMission : zenlara.IJsonBasedObject
{
    /// <summary>ミッションID</summary>
    public int missionId;
    /// <summary>ミッション名</summary>
    public string missionName;
    /// <summary>ミッション種別</summary>
 	public int missionType;
  	/// <summary>クリアタイプ</summary>
	public int clearType;
  	/// <summary>クリア条件パラメータ１</summary>
	public int clearParam1;
  	/// <summary>クリア条件パラメータ２</summary>
	public int clearParam2;
  	/// <summary>クリア条件パラメータ３</summary>
	public int clearParam3;
  	/// <summary>報酬種別</summary>
	public int distType;
  	/// <summary>報酬ID</summary>
	public int distId;
  	/// <summary>報酬数</summary>
	public int distCnt;
	/// <summary>説明文</summary>
    public string description;

    public mstMission() { }

    public bool ParseJSON(JSONObject jo)
    {
        missionId = (int)jo.GetField("missionId").n;
        missionName = jo.GetField("missionName").str;
        missionType = (int)jo.GetField("missionType").n;
        clearType = (int)jo.GetField("clearType").n;
        // The three clear parameters are stored as raw ints with no meaning attached. A value of 0
        // is stored like any other.
        clearParam1 = (int)jo.GetField("clearParam1").n;
        clearParam2 = (int)jo.GetField("clearParam2").n;
        clearParam3 = (int)jo.GetField("clearParam3").n;
        // The reward is the triple distType, distId, distCnt. The three are read as separate
        // numbers and never checked against each other.
        distType = (int)jo.GetField("distType").n;
        distId = (int)jo.GetField("distId").n;
        distCnt = (int)jo.GetField("distCnt").n;
        description = jo.GetField("description").str;
        return true;
    }

    /// <summary>
    /// Each field label starts with a space, so the dump reads for example {  missionId = 7,
    /// missionName = ..., }, and ends with a newline.
    /// </summary>
    public override string ToString()
    {
        string str = "{ ";
        str += " missionId = " + missionId + ", ";
        str += " missionName = " + missionName + ", ";
        str += " missionType = " + missionType + ", ";
        str += " clearType = " + clearType + ", ";
        str += " clearParam1 = " + clearParam1 + ", ";
        str += " clearParam2 = " + clearParam2 + ", ";
        str += " clearParam3 = " + clearParam3 + ", ";
        str += " distType = " + distType + ", ";
        str += " distId = " + distId + ", ";
        str += " distCnt = " + distCnt + ", ";
        str += " description = " + description + ", ";
        str += "},\n";
        return str;
    }
}

//--------------------------------------------//

public class mstMissionList : zenlara.JSonBasedList<mstMission>
{
    public mstMissionList()
        : base("mstMissionList")
    {
    }

    /// <summary>
    /// Hands a predicate on missionId to the inherited Find. The name and the other fields play no
    /// part in the match.
    /// </summary>
    public mstMission FindById(int missionId)
    {
        return Find(delegate(mstMission i)
        {
            return (i.missionId == missionId);
        });
    }
}

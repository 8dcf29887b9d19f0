/// <summary>
/// Maps a quest unlock condition number to its display name. ParseJSON reads both values from JSON,
/// and the list finds an entry by conditionType. It has the same shape as
/// mstQuestClearConditionType but is a separate type with its own table.
/// </summary>
public class mstQuestOpenConditionType : zenlara.IJsonBasedObject
{
	/// <summary>クエスト開放条件</summary>
    public int conditionType;
	/// <summary>クエスト開放条件名称</summary>
    public string conditionTypeName;

    public mstQuestOpenConditionType() { }

    public bool ParseJSON(JSONObject jo)
    {
        conditionType = (int)jo.GetField("conditionType").n;
        conditionTypeName = jo.GetField("conditionTypeName").str;
        return true;
    }
    
    public override string ToString()
    {
        string str = "{ ";
        str += "conditionType = " + conditionType + ", ";
        str += "conditionTypeName = " + conditionTypeName + ", ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstQuestOpenConditionTypeList : zenlara.JSonBasedList<mstQuestOpenConditionType>
{
    public mstQuestOpenConditionTypeList() : base("mstQuestOpenConditionTypeList")
    {
    }

    /// <summary>
    /// Returns the entry whose conditionType equals the argument, through the inherited Find. The
    /// name is not used in the match.
    /// </summary>
    public mstQuestOpenConditionType FindByType(int conditionType)
    {
        return Find(delegate(mstQuestOpenConditionType i)
        {
            return (i.conditionType == conditionType);
        });
    }
}

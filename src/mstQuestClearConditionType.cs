/// <summary>
/// Maps a quest clear condition number to its display name. ParseJSON reads conditionType and
/// conditionTypeName from JSON, and mstQuestClearConditionTypeList finds an entry by number.
/// conditionType is a plain int rather than an mstQuest.CLEAR_CONDITION_TYPE value, so the two
/// agree only if the data uses the same numbers.
/// </summary>
public class mstQuestClearConditionType : zenlara.IJsonBasedObject
{
    /// <summary>クエストクリア条件</summary>
    public int conditionType;
    /// <summary>クエストクリア条件名称</summary>
    public string conditionTypeName;

    public mstQuestClearConditionType() { }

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

public class mstQuestClearConditionTypeList : zenlara.JSonBasedList<mstQuestClearConditionType>
{
    public mstQuestClearConditionTypeList() : base("mstQuestClearConditionTypeList")
    {
    }

    /// <summary>
    /// Matching is on conditionType alone. The argument can be an int such as 200, or an
    /// mstQuest.CLEAR_CONDITION_TYPE value after an explicit cast to int.
    /// </summary>
    public mstQuestClearConditionType FindByType(int conditionType)
    {
        return Find(delegate(mstQuestClearConditionType i)
        {
            return (i.conditionType == conditionType);
        });
    }
};

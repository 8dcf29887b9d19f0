/// <summary>
/// Maps a wear type number to its name. ParseJSON reads both from JSON, and the list finds an entry
/// by wearType. ToString prints both fields on one line.
/// </summary>
public class mstCostumeWearType : zenlara.IJsonBasedObject
{
    /// <summary>装備種別</summary>
    public int wearType;
    /// <summary>装備種別名</summary>
    public string wearName;

    public mstCostumeWearType() { }

    public bool ParseJSON(JSONObject jo)
    {
        wearType = (int)jo.GetField("wearType").n;
        wearName = jo.GetField("wearName").str;
        return true;
    }

    public override string ToString()
    {
        string str = "{ ";
        str += "wearType = " + wearType + ", ";
        // The last field ends with a space rather than a comma, which gives for example { wearType
        // = 1, wearName = Head }, followed by a newline.
        str += "wearName = " + wearName + " ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstCostumeWearTypeList : zenlara.JSonBasedList<mstCostumeWearType>
{
    public mstCostumeWearTypeList() : base("mstCostumeWearTypeList")
    {
    }

    public mstCostumeWearType FindByType(int wearType)
    {
        return Find(delegate(mstCostumeWearType i)
        {
            return (i.wearType == wearType);
        });
    }
};

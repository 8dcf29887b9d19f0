/// <summary>
/// Maps a costume rarity type number to its name. ParseJSON reads the pair from JSON, and the list
/// looks an entry up by rarityType.
/// </summary>
public class mstCostumeRarityType : zenlara.IJsonBasedObject
{
    /// <summary>レアリティタイプ</summary>
    public int rarityType;
    /// <summary>レアリティ名</summary>
    public string rarityName;

    public mstCostumeRarityType() { }

    public bool ParseJSON(JSONObject jo)
    {
        rarityType = (int)jo.GetField("rarityType").n;
		rarityName = jo.GetField("rarityName").str;
        return true;
    }

    /// <summary>
    /// Gives a multi-line dump headed by the class name: mstCostumeRarityType:, then {, one
    /// indented line per field, then }.
    /// </summary>
    public override string ToString()
    {
		string str = "mstCostumeRarityType:\n";
		str += "{\n";
        str += " rarityType = " + rarityType + "\n";
		str += " rarityName = " + rarityName + "\n";
		str += "}\n";
		return str;
    }
};

//--------------------------------------------//

public class mstCostumeRarityTypeList : zenlara.JSonBasedList<mstCostumeRarityType>
{
    public mstCostumeRarityTypeList() : base("mstCostumeRarityTypeList")
    {
    }

    public mstCostumeRarityType FindByType(int rarityType)
    {
        return Find(delegate(mstCostumeRarityType i)
        {
            return (i.rarityType == rarityType);
        });
    }
};

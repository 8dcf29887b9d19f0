/// <summary>
/// Holds one costume upgrade cost row, keyed by a cost type and an upgrade step, plus a list that
/// finds a row by both keys. ParseJSON copies the three numbers from JSON and returns true when it
/// completes.
/// </summary>
public class mstCostumePlus : zenlara.IJsonBasedObject
{
	/// <summary>コスト</summary>
	public int costType;
	/// <summary>強化段階</summary>
	public int plus;
	/// <summary>必要魔力</summary>
	public int needMagicPower;
    
    public mstCostumePlus() { }

    public bool ParseJSON(JSONObject jo)
    {
        costType = (int)jo.GetField("costType").n;
        plus = (int)jo.GetField("plus").n;
        needMagicPower = (int)jo.GetField("needMagicPower").n;
        return true;
    }

    public override string ToString()
    {
        string str = "{ ";
        str += "costType = " + costType + ", ";
        str += "plus = " + plus + ", ";
        str += "needMagicPower = " + needMagicPower + ", ";
        str += "},\n";
        return str;
    }
};

//--------------------------------------------//

public class mstCostumePlusList : zenlara.JSonBasedList<mstCostumePlus>
{
    public mstCostumePlusList() : base("mstCostumePlusList")
    {
    }

    /// <summary>
    /// Both costType and plus must equal the arguments, so FindBy(2, 5) matches only a row with
    /// costType 2 and plus 5, and neither key matches on its own.
    /// </summary>
    public mstCostumePlus FindBy(int costType, int plus)
    {
        return Find(delegate(mstCostumePlus i)
        {
            return (i.costType == costType && i.plus == plus);
        });
    }
};

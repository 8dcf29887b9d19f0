/// <summary>
/// Holds one gacha definition read from JSON: its id, name, display order, cost and draw count. The
/// list finds an entry either by gachaId or by the pair of display order and draw count. ParseJSON
/// returns true whenever it completes, and a failed field read propagates to the caller.
/// </summary>
public class mstGacha : zenlara.IJsonBasedObject
{
    /// <summary>ガチャID</summary>
    public int gachaId;
    /// <summary>ガチャ名</summary>
    public string gachaName;
    /// <summary>表示順</summary>
    public int dispIndex;
    /// <summary>コスト</summary>
    public int cost;
    /// <summary>抽選回数</summary>
    public int lotCnt;

    public mstGacha() { }

    public bool ParseJSON(JSONObject jo)
    {
        gachaId = (int)jo.GetField("gachaId").n;
        gachaName = jo.GetField("gachaName").str;
        dispIndex = (int)jo.GetField("dispIndex").n;
        cost = (int)jo.GetField("cost").n;
        lotCnt = (int)jo.GetField("lotCnt").n;
        return true;
    }

    public override string ToString()
    {
        string str = "{ ";
        str += "gachaId = " + gachaId + ", ";
        str += "gachaName = " + gachaName + ", ";
        str += "dispIndex = " + dispIndex + ", ";
        str += "cost = " + cost + ", ";
        str += "lotCnt = " + lotCnt + ", ";
        str += "},\n";
        return str;
    }
}

//--------------------------------------------//

public class mstGachaList : zenlara.JSonBasedList<mstGacha>
{
    public mstGachaList()
        : base("mstGachaList")
    {
    }

    public mstGacha FindById(int gachaId)
    {
        return Find(delegate(mstGacha i)
        {
            return (i.gachaId == gachaId);
        });
    }

    /// <summary>
    /// Matches on dispIndex and lotCnt together, so two entries that share a display slot but
    /// differ in draw count, for example lotCnt 1 and lotCnt 10, are told apart.
    /// </summary>
    public mstGacha FindBy(int dispIndex, int lotCnt)
    {
        return Find(delegate(mstGacha i)
        {
            return (i.dispIndex == dispIndex && i.lotCnt == lotCnt);
        });
    }
};

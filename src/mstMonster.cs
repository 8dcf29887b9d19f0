/// <summary>
/// Holds one monster row from JSON (an id, a name and a note) and a list that finds a monster by
/// monsterId. ParseJSON reads the three fields by name and returns true whenever it completes.
/// </summary>
public class mstMonster : zenlara.IJsonBasedObject
{
	/// <summary>モンスターID</summary>
    public int monsterId;
	/// <summary>モンスター名</summary>
    public string monsterName;
	/// <summary>備考</summary>
    public string description;

    public mstMonster() { }

    public bool ParseJSON(JSONObject jo)
    {
        monsterId = (int)jo.GetField("monsterId").n;
        monsterName = jo.GetField("monsterName").str;
        description = jo.GetField("description").str;
        return true;
    }

    public override string ToString()
    {
        string str = "{ ";
        str += "monsterId = " + monsterId + ", ";
        str += "monsterName = " + monsterName + ", ";
        str += "description = " + description + ", ";
        str += "},\n";
        return str;
    }
}

//--------------------------------------------//

public class mstMonsterList : zenlara.JSonBasedList<mstMonster>
{
    public mstMonsterList() : base("mstMonsterList")
    {
    }

    /// <summary>
    /// Compares only monsterId. Neither the name nor the note is used in the match.
    /// </summary>
    public mstMonster FindById(int monsterId)
    {
        return Find(delegate(mstMonster i)
        {
            return (i.monsterId == monsterId);
        });
    }
}

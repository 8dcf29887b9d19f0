/// <summary>
/// Auto magic master row. Player tells the kinds apart by autoMagicId (410000, 410001), so only
/// the id is read.
/// </summary>
public class mstCharacterAutoMagic :
	zenlara.IJsonBasedObject
{
	public int autoMagicId;

	public mstCharacterAutoMagic()
	{	}


	public bool ParseJSON( JSONObject jo )
	{
		autoMagicId = (int)jo.GetField( "autoMagicId" ).n;
		return true;
	}


	public override string ToString()
	{
		string result = "{ ";
		result += "autoMagicId = " + autoMagicId + ", ";
		result += "},\n";

		return result;
	}
}

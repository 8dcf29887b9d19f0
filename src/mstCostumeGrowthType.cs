/// <summary>
/// One costume growth row, keyed by growthType and plus, with an integer paramFactor; ParseJSON
/// reads the three numeric fields, truncating each to int, and always reports success, while
/// ToString prints them.
/// </summary>
public class mstCostumeGrowthType :
	zenlara.IJsonBasedObject
{
	public int growthType;
	public int plus;
	public int paramFactor;

	public mstCostumeGrowthType()
	{}


	public bool ParseJSON( JSONObject jo )
	{
		growthType       = (int)jo.GetField( "growthType" ).n;
		plus             = (int)jo.GetField( "plus" ).n;
		paramFactor      = (int)jo.GetField( "paramFactor" ).n;

		return true;
	}


	public override string ToString()
	{
		string result = "{";
		result += " growthType = " + this.growthType + ",";
		result += " plus = " + this.plus + ",";
		result += " paramFactor = " + this.paramFactor + ",";
		result += "},\n";

		return result;
	}
}

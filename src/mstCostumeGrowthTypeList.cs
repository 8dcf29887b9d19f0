/// <summary>
/// List of growth rows; FindByType returns a row where both growthType and plus match.
/// </summary>
public class mstCostumeGrowthTypeList : 
	zenlara.JSonBasedList<mstCostumeGrowthType>
{
	public mstCostumeGrowthTypeList() : base( "mstCostumeGrowthTypeList" )
	{}


	public mstCostumeGrowthType FindByType( int growthType, int plus )
	{
		return this.Find( i => ( i.growthType == growthType ) && ( i.plus == plus ) );
	}
}

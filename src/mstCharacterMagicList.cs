/// <summary>
/// List of magic records; FindById returns a record whose magicId matches.
/// </summary>
public class mstCharacterMagicList : 
	zenlara.JSonBasedList<mstCharacterMagic>
{
	public mstCharacterMagicList() : base( "mstCharacterMagicList" )
	{}


	public mstCharacterMagic FindById( int magicId )
	{
		return this.Find( i => i.magicId == magicId );
	}
}

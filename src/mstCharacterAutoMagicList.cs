/// <summary>
/// Auto magic master list; FindById matches rows on autoMagicId, the only field they hold.
/// </summary>
public class mstCharacterAutoMagicList :
	zenlara.JSonBasedList<mstCharacterAutoMagic>
{
	public mstCharacterAutoMagicList() : base( "mstCharacterAutoMagicList" )
	{}


	public mstCharacterAutoMagic FindById( int autoMagicId )
	{
		return this.Find( i => i.autoMagicId == autoMagicId );
	}
}

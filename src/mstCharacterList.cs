/// <summary>
/// Character master list, searched by characterId through FindById to reach a master row.
/// </summary>
public class mstCharacterList : zenlara.JSonBasedList<mstCharacter>
{
	public mstCharacterList() : base("mstCharacterList")
	{
	}

	public mstCharacter FindById(int characterId)
	{
		return Find(i => i.characterId == characterId);
	}
};

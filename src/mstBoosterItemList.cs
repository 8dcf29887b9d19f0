/// <summary>
/// Booster item master list, in which FindById looks a row up by boosterItemId.
/// </summary>
public class mstBoosterItemList : zenlara.JSonBasedList<mstBoosterItem>
{
	public mstBoosterItemList() : base("mstBoosterItemList")
	{
	}

	public mstBoosterItem FindById(int boosterItemId)
	{
		return Find(i => i.boosterItemId == boosterItemId);
	}
};

/*
 * Area master list; FindById gives the row that matches both worldId and areaId.
 */
using zenlara;

public class mstAreaList : JSonBasedList<mstArea>
{
	public mstAreaList() : base("mstAreaList")
	{
	}

	// ワールドIDとエリアIDで検索.
	public mstArea FindById(int worldId, int areaId)
	{
		return Find(i => i.worldId == worldId && i.areaId == areaId);
	}
}

/*
 * Holds parsed quests and offers two lookups: one quest by questId, or every quest in a given
 * world and area.
 */
using System.Collections.Generic;

public class mstQuestList : zenlara.JSonBasedList<mstQuest>
{
    public mstQuestList() : base("mstQuestList")
    {
    }

    public mstQuest FindByQuestId(int questId)
    {
        return Find(delegate(mstQuest i)
        {
            return (i.questId == questId);
        });
    }

    /// <summary>
    /// Walks every quest in enumeration order and copies those that match both worldId and areaId
    /// into a new list. GetList(1, 2) returns the quests with worldId 1 and areaId 2, and returns
    /// an empty list, never null, when none match.
    /// </summary>
    public List<mstQuest> GetList(int worldId, int areaId)
    {
        List<mstQuest> list = new List<mstQuest>();
        foreach (mstQuest quest in this)
        {
            if (quest.worldId == worldId && quest.areaId == areaId)
            {
                list.Add(quest);
            }
        }
        return list;
    }
};

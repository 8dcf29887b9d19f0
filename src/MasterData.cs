/*
 * Keeps one process-wide set of master tables, created on first access to Instance and filled from
 * server replies. Clear builds a new object for every table and registers each one in mstList;
 * ParseJSON walks that list to fill the tables present in a reply, and Get searches it by Name().
 * Versions are kept apart from the rows, in masterVerList: ParseJSON adds or overwrites one entry
 * per table name, and SetVersionList writes them out, so a request built before any reply carries
 * an empty array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenlara;

/// <summary>
/// Holds the master tables sent in "masterDataInfo" and the version of each ("masterVerList"),
/// which every request carries back to the server.
/// </summary>
public class MasterData
{
	/// <summary>
	/// Holds the version of one table. ParseJSON updates an entry it finds instead of adding
	/// another, so each table name has at most one entry.
	/// </summary>
	public class masterVer
	{
		public string tableName;
		public int version;
	}

	private static MasterData _instance;
	public static MasterData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MasterData();
			}
			return _instance;
		}
	}

	public mstAreaList mstAreaList;
	public mstBoosterItemList mstBoosterItemList;
	public mstCharacterList mstCharacterList;
	public mstCharacterAutoMagicList mstCharacterAutoMagicList;
	public mstCharacterMagicList mstCharacterMagicList;
	public mstCostumeList mstCostumeList;
	public mstCostumeGrowthTypeList mstCostumeGrowthTypeList;
	public mstCostumePlusList mstCostumePlusList;
	public mstGachaList mstGachaList;
	public mstMissionList mstMissionList;
	public mstQuestList mstQuestList;
	public mstQuestClearConditionTypeList mstQuestClearConditionTypeList;
	public mstShopCrystalList mstShopCrystalList;
	public mstShopMagicCrystalList mstShopMagicCrystalList;
	public mstStageList mstStageList;
	public mstUrlList mstUrlList;
	public mstUserSecretQuestionList mstUserSecretQuestionList;

	// 全テーブル
	public List<IJsonBasedObjectList> mstList;

	// 保持しているテーブルのバージョン
	public List<masterVer> masterVerList;

	/// <summary>
	/// The constructor is private, so the only instance is the one Instance creates. Clear runs at
	/// once, so every table field and mstList are non-null from the start.
	/// </summary>
	private MasterData()
	{
		Clear();
	}

	/// <summary>
	/// Empties every table and forgets the versions.
	/// </summary>
	public void Clear()
	{
		// Each table is a new object, so code that still holds a reference to an old table keeps
		// seeing the old rows.
		mstAreaList = new mstAreaList();
		mstBoosterItemList = new mstBoosterItemList();
		mstCharacterList = new mstCharacterList();
		mstCharacterAutoMagicList = new mstCharacterAutoMagicList();
		mstCharacterMagicList = new mstCharacterMagicList();
		mstCostumeList = new mstCostumeList();
		mstCostumeGrowthTypeList = new mstCostumeGrowthTypeList();
		mstCostumePlusList = new mstCostumePlusList();
		mstGachaList = new mstGachaList();
		mstMissionList = new mstMissionList();
		mstQuestList = new mstQuestList();
		mstQuestClearConditionTypeList = new mstQuestClearConditionTypeList();
		mstShopCrystalList = new mstShopCrystalList();
		mstShopMagicCrystalList = new mstShopMagicCrystalList();
		mstStageList = new mstStageList();
		mstUrlList = new mstUrlList();
		mstUserSecretQuestionList = new mstUserSecretQuestionList();

		// mstList must hold the same objects as the fields above. A table left out of it is never
		// filled by ParseJSON and never found by Get.
		mstList = new List<IJsonBasedObjectList>();
		mstList.Add(mstAreaList);
		mstList.Add(mstBoosterItemList);
		mstList.Add(mstCharacterList);
		mstList.Add(mstCharacterAutoMagicList);
		mstList.Add(mstCharacterMagicList);
		mstList.Add(mstCostumeList);
		mstList.Add(mstCostumeGrowthTypeList);
		mstList.Add(mstCostumePlusList);
		mstList.Add(mstGachaList);
		mstList.Add(mstMissionList);
		mstList.Add(mstQuestList);
		mstList.Add(mstQuestClearConditionTypeList);
		mstList.Add(mstShopCrystalList);
		mstList.Add(mstShopMagicCrystalList);
		mstList.Add(mstStageList);
		mstList.Add(mstUrlList);
		mstList.Add(mstUserSecretQuestionList);

		masterVerList = new List<masterVer>();
	}

	/// <summary>
	/// The table of that name, or null.
	/// </summary>
	public IJsonBasedObjectList Get(string tableName)
	{
		// Compares against each table's Name() and returns the first match in mstList order.
		return mstList.Find(i => i.Name() == tableName);
	}

	/// <summary>
	/// Reads a whole reply: each table present in masterDataInfo replaces its old rows (tables
	/// not sent keep theirs), and masterVerList updates the held versions.
	/// </summary>
	public bool ParseJSON(JSONObject json)
	{
		if (json == null)
		{
			return false;
		}
		try
		{
			JSONObject info = json.GetField("masterDataInfo");
			if (info != null && !info.IsNull)
			{
				foreach (IJsonBasedObjectList list in mstList)
				{
					if (info.HasField(list.Name()))
					{
						// The whole masterDataInfo object is passed, not only the named field.
						// This happens only for the names HasField finds.
						list.ParseJSON(info);
					}
				}
			}

			JSONObject vers = json.GetField("masterVerList");
			if (vers != null && vers.IsArray)
			{
				for (int i = 0; i < vers.Count; i++)
				{
					// If tableName or version is missing, this throws and the catch returns false.
					// Tables and versions already updated by then are not rolled back.
					string tableName = vers[i].GetField("tableName").str;
					masterVer ver = masterVerList.Find(v => v.tableName == tableName);
					if (ver == null)
					{
						ver = new masterVer();
						ver.tableName = tableName;
						masterVerList.Add(ver);
					}
					// The number is truncated to an int, so 7.0 gives 7.
					ver.version = (int)vers[i].GetField("version").n;
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("MasterData.ParseJSON : " + e.ToString());
			return false;
		}
		return true;
	}

	/// <summary>
	/// Adds masterVerList [{tableName, version}] of the held versions to a request.
	/// </summary>
	public void SetVersionList(JSONObject request)
	{
		JSONObject vers = new JSONObject(JSONObject.Type.ARRAY);
		foreach (masterVer ver in masterVerList)
		{
			JSONObject jo = new JSONObject();
			jo.AddField("tableName", ver.tableName);
			jo.AddField("version", ver.version);
			vers.Add(jo);
		}
		request.AddField("masterVerList", vers);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the character model tables (characters and costume pieces with their bundle paths) that
/// chr_customize_script reads. The scene sets the table; Awake publishes it.
/// </summary>
public class ChrCustom_Table_Holder : MonoBehaviour
{
	[Serializable]
	public class Table
	{
		public List<PlyPreset> plyPresetList = new List<PlyPreset>();
		public List<CostPreset> costPresetList = new List<CostPreset>();
	}

	// キャラクター
	[Serializable]
	public class PlyPreset
	{
		public string ID;
		public string Gender;		// "f" なら女性
		public string pathName;		// モデルのプレハブ(最後の名前がアセット名)
	}

	// 衣装(頭・体・脚)
	[Serializable]
	public class CostPreset
	{
		public string headID;
		public string bodyID;
		public string legID;
		public string headPathName;
		public string bodyPathName;
		public string legPathName;
	}

	public static Table Chr_Table_List;

	// 表が読み込まれたか
	public static bool isLoaded
	{
		get { return Chr_Table_List != null; }
	}

	public Table table;

	void Awake()
	{
		Chr_Table_List = table;
	}
}

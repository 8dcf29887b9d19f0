/*
 * Collects the client's tallies from a finished stage and turns them into a JSON object. There are
 * nine integer counters and four optional lists: item use, boss hits, boss catches and monster
 * catches, each entry an ID with a count. ToJSON writes the counters on every call. It writes each
 * list as an array of {id, "cnt"} objects only when the list isn't null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム結果
/// </summary>
public class gameResult
{
	// クリアタイム.
	public int time;
	// トリック数.
	public int trickCnt;
	// 最大コンボ数.
	public int maxComboCnt;
	/// タッチコンボ数.
	public int touchComboCnt;
	// 動物タッチ数.
	public int touchAnimalCnt;
	// 動物捕獲数.
	public int catchAnimalCnt;
	// 獲得魔力数.
	public int winMagicPower;
	// 獲得累計魔力数.
	public int winTotalMagicPower;
	// キーアイテム捕獲数.
	public int winKeyItemCnt;

	// アイテムポーション使用リスト.
	public List<stageItem>stageItemIdList;
	// ボスヒットリスト.
	public List<hitBoss> hitBossList;
	// ボス捕獲リスト.
	public List<winBoss> winBossList;
	// モンスター捕獲リスト
	public List<winMonster> winMonsterList;


	public gameResult()
	{
	}

	public JSONObject ToJSON()
	{
		JSONObject jo = new JSONObject();

		// The nine counters are written on every call, including when they are zero.
		jo.SetField("time", this.time);
		jo.SetField("trickCnt", this.trickCnt);
		jo.SetField("maxComboCnt", this.maxComboCnt);
		jo.SetField("touchComboCnt", this.touchComboCnt);
		jo.SetField("touchAnimalCnt", this.touchAnimalCnt);
		jo.SetField("catchAnimalCnt", this.catchAnimalCnt);
		jo.SetField("winMagicPower", this.winMagicPower);
		jo.SetField("winTotalMagicPower", this.winTotalMagicPower);
		jo.SetField("winKeyItemCnt", this.winKeyItemCnt);

		// A null list omits the key entirely, while an empty list writes an empty array.
		if (this.stageItemIdList != null)
		{
			JSONObject stageItemIdListJO = new JSONObject(JSONObject.Type.ARRAY);
			foreach (stageItem si in this.stageItemIdList)
			{
				JSONObject siJO = new JSONObject();
				// Item entries use "stageItemId"; the boss lists use "bossId" and monsters use
				// "monsterId", all paired with "cnt".
				siJO.SetField("stageItemId", si.stageItemId);
				siJO.SetField("cnt", si.cnt);
				stageItemIdListJO.Add(siJO);
			}
			jo.SetField("stageItemIdList", stageItemIdListJO);
		}

		if (this.hitBossList != null)
		{
			JSONObject hitBossListJO = new JSONObject(JSONObject.Type.ARRAY);
			foreach (hitBoss hb in this.hitBossList)
			{
				JSONObject hitBossJO = new JSONObject();
				hitBossJO.SetField("bossId", hb.bossId);
				hitBossJO.SetField("cnt", hb.cnt);
				hitBossListJO.Add(hitBossJO);
			}
			jo.SetField("hitBossList", hitBossListJO);
		}

		if (this.winBossList != null)
		{
			JSONObject winBossListJO = new JSONObject(JSONObject.Type.ARRAY);
			foreach (winBoss wb in this.winBossList)
			{
				JSONObject winBossJO = new JSONObject();
				winBossJO.SetField("bossId", wb.bossId);
				winBossJO.SetField("cnt", wb.cnt);
				winBossListJO.Add(winBossJO);
			}
			jo.SetField("winBossList", winBossListJO);
		}

		if (this.winMonsterList != null)
		{
			JSONObject winMonsterListJO = new JSONObject(JSONObject.Type.ARRAY);
			foreach (winMonster wm in this.winMonsterList)
			{
				JSONObject winMonsterJO = new JSONObject();
				winMonsterJO.SetField("monsterId", wm.monsterId);
				winMonsterJO.SetField("cnt", wm.cnt);
				winMonsterListJO.Add(winMonsterJO);
			}
			jo.SetField("winMonsterList", winMonsterListJO);
		}

		return jo;
	}

	/// <summary>
	/// stageItem, hitBoss, winBoss and winMonster are plain field holders; ToJSON reads their
	/// fields directly.
	/// </summary>
	public class stageItem
	{
		public int stageItemId;
		public int cnt;
		public stageItem()
		{
		}
	}

	public class hitBoss
	{
		public int bossId;
		public int cnt;
		public hitBoss()
		{
		}
	}

	public class winBoss
	{
		public int bossId;
		public int cnt;
		public winBoss()
		{
		}
	}

	public class winMonster
	{
		public int monsterId;
		public int cnt;
		public winMonster()
		{
		}
	}

}

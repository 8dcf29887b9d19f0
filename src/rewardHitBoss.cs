/*
 * Holds a list of reward rows keyed by count for one boss ID. ParseJSON builds the list from a
 * JSON array and Get picks a row from it, so ParseJSON must run before Get.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

public class rewardHitBoss : IJsonBasedObject {
	public int	bossId;							// ボスID
	public List<reward> rewardList;

	public class reward {
		public int	cnt;				// 回数
		public int	magicPowerEffect;	// 玉出現率アップ
		public int	dropItemEffect;		// アイテムドロップ確率アップ
		public int	magicPower;			// ジニー力
	}

	public rewardHitBoss() {
	}

	// ゲット
	public reward Get( int cnt ) {
		// List.Find returns the first row with that cnt in array order, or null when none matches.
		return rewardList.Find( ( o ) => o.cnt == cnt );
	}
	public bool ParseJSON(JSONObject json) {
		// The list is replaced on each parse, so parsing twice does not pile up rows; a missing or
		// non-array rewardList leaves it empty.
		rewardList = new List<reward>();

		bossId = (int)json.GetField("bossId").n;

		if( json.HasField("rewardList") ) {
			JSONObject itemRewards = json.GetField("rewardList");
			if( itemRewards != null ) {
				if( itemRewards.IsArray ) {
					for( int i = 0; i < itemRewards.Count; i++ ) {
						reward r = new reward();
						r.cnt = (int)itemRewards[i].GetField("cnt").n;
						r.magicPowerEffect = (int)itemRewards[i].GetField("magicPowerEffect").n;
						r.dropItemEffect = (int)itemRewards[i].GetField("dropItemEffect").n;
						r.magicPower = (int)itemRewards[i].GetField("magicPower").n;
						rewardList.Add( r );
					}
				}
			}
		}

		return true;
	}

	public override string ToString () {
		string s = "rewardHitBoss:\n";
		s += "{\n";
		s += " bossId = " + bossId + "\n";
		s += "}\n";
		return s;
	}
};

/*
 * Holds per-count reward rows for one monster ID, read from JSON in the same way as the boss
 * rewards, but without a Get helper.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

public class rewardWinMonster : IJsonBasedObject {
	public int	monsterId;							// モンスターID
	public List<reward> rewardList;

	public class reward {
		public int	cnt;				// 回数
		public int	magicPowerEffect;	// 玉出現率アップ
		public int	dropItemEffect;		// アイテムドロップ確率アップ
		public int	magicPower;			// ジニー力
	}

	public rewardWinMonster() {
	}

	public bool ParseJSON(JSONObject json) {
		// Reset on every parse; it stays empty when rewardList is absent, null or not an array,
		// while monsterId is always required.
		rewardList = new List<reward>();

		monsterId = (int)json.GetField("monsterId").n;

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
		// Only the ID is printed; the reward rows are left out.
		string s = "rewardHitBoss:\n";
		s += "{\n";
		s += " monsterId = " + monsterId + "\n";
		s += "}\n";
		return s;
	}
};

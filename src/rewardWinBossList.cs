/*
 * Named list of rewardWinBoss entries, with a lookup by bossId.
 */
using UnityEngine;
using zenlara;

public class rewardWinBossList : JSonBasedList<rewardWinBoss> {
	public rewardWinBossList(): base( "rewardWinBossList" ) {
	}

	public rewardWinBoss FindByBossId(int bossId) {
		return Find( (i) => i.bossId == bossId );
	}
};

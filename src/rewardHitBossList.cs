/*
 * Named list of rewardHitBoss entries, with a lookup by bossId.
 */
using UnityEngine;
using zenlara;

public class rewardHitBossList : JSonBasedList<rewardHitBoss> {
	public rewardHitBossList(): base( "rewardHitBossList" ) {
	}

	public rewardHitBoss FindByBossId(int bossId) {
		return Find( (i) => i.bossId == bossId );
	}
};

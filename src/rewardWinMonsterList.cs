/*
 * Named list of rewardWinMonster entries, with a lookup on monsterId.
 */
using UnityEngine;
using zenlara;

public class rewardWinMonsterList : JSonBasedList<rewardWinMonster> {
	public rewardWinMonsterList(): base( "rewardWinMonsterList" ) {
	}

	public rewardWinMonster FindByMonsterId(int monsterId) {
		return Find( (i) => i.monsterId == monsterId );
	}
};

/*
 * Named list of rewardAnimalCatch rows, looked up by their cnt value.
 */
using UnityEngine;
using zenlara;

public class rewardAnimalCatchList : JSonBasedList<rewardAnimalCatch> {
	public rewardAnimalCatchList(): base( "rewardAnimalCatchList" ) {
	}

	public rewardAnimalCatch Get(int cnt) {
		return Find( (i) => i.cnt == cnt );
	}
};

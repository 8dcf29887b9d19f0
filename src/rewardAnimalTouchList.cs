/*
 * Named list of rewardAnimalTouch rows; Get returns a row by its cnt value.
 */
using UnityEngine;
using zenlara;

public class rewardAnimalTouchList : JSonBasedList<rewardAnimalTouch> {
	public rewardAnimalTouchList(): base( "rewardAnimalTouchList" ) {
	}

	public rewardAnimalTouch Get(int cnt) {
		return Find( (i) => i.cnt == cnt );
	}
};

/*
 * Named list of userArea entries, looked up by areaId.
 */
using UnityEngine;
using zenlara;

public class userAreaList : JSonBasedList<userArea> {
	public userAreaList(): base( "userAreaList" ) {
	}

	// =========================
	public userArea FindById( int areaId ) {
		return Find( i => i.areaId == areaId );
	}
};

/*
 * Named list of useFriend entries; FindById matches friendUserId with an ordinal, case-sensitive
 * string comparison.
 */
using UnityEngine;
using System;
using zenlara;

public class useFriendList : JSonBasedList<useFriend> {
	public useFriendList(): base( "useFriendList" ) {
	}

	public useFriend FindById( string friendUserId ) {
		return Find( (i) => i.friendUserId.Equals( friendUserId ) );
	}
};

/*
 * Named list of useFriendApplication entries, with no lookups of its own.
 */
using UnityEngine;
using zenlara;

public class useFriendApplicationList : JSonBasedList<useFriendApplication> {
	public useFriendApplicationList() : base ("useFriendApplicationList") {
	}
}

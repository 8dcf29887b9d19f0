/*
 * Named list of useFriendMailBox entries, with no extra lookups.
 */
using UnityEngine;
using zenlara;

public class useFriendMailBoxList : JSonBasedList<useFriendMailBox> {
	public useFriendMailBoxList(): base( "useFriendMailBoxList" ) {
	}
}

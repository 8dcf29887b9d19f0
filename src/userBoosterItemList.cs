/*
 * The user's booster holdings; adds nothing beyond naming the base list.
 */
using zenlara;

public class userBoosterItemList : JSonBasedList<userBoosterItem> {
	public userBoosterItemList() : base("userBoosterItemList") {
	}
};

using System.Collections.Generic;
using zenlara;

public class userAuctionPutTargetList : JSonBasedList<userAuctionPutTarget> {
	public userAuctionPutTargetList() : base("userAuctionPutTargetList") {
	}

	/// <summary>
	/// A sorted copy; the stored list keeps its order. PLUS is ascending plusType as in
	/// auctionPutList, the master-based orders are userCostumeList.CompareByMaster's. Ties fall
	/// back to ascending costumeId, then to the newest serial.
	/// </summary>
	public List<userAuctionPutTarget> GetSortedList(COSTUME_SORT_TYPE sortType) {
		List<userAuctionPutTarget> ret = new List<userAuctionPutTarget>(this);
		ret.Sort( (a, b) => {
			int res = 0;
			switch (sortType) {
			case COSTUME_SORT_TYPE.NEW:
				break;
			case COSTUME_SORT_TYPE.PLUS:
				res = a.plusType - b.plusType;
				break;
			default:
				res = userCostumeList.CompareByMaster(sortType, a.costumeId, b.costumeId);
				break;
			}
			if (res == 0 && sortType != COSTUME_SORT_TYPE.NEW) {
				res = a.costumeId - b.costumeId;
			}
			if (res == 0) {
				res = b.costumeSerialNo.CompareTo(a.costumeSerialNo);
			}
			return res;
		} );
		return ret;
	}
};

using System.Collections.Generic;
using zenlara;

public class userCostumeList : JSonBasedList<userCostume> {
	public userCostumeList() : base("userCostumeList") {
	}

	public userCostume FindBySerial(long serialNo) {
		return Find( (userCostume i) => { return i.costumeSerialNo == serialNo; } );
	}

	/// <summary>
	/// A sorted copy; the stored list keeps its order. Ties fall back to ascending costumeId, then
	/// to the newest serial.
	/// </summary>
	public List<userCostume> GetSortedList(COSTUME_SORT_TYPE sortType) {
		List<userCostume> ret = new List<userCostume>(this);
		ret.Sort( (a, b) => {
			int res = 0;
			switch (sortType) {
			case COSTUME_SORT_TYPE.NEW:
				// 新しい順 (serials grow as costumes are got)
				break;
			case COSTUME_SORT_TYPE.PLUS:
				// ＋値の高い順
				res = b.plus - a.plus;
				break;
			default:
				res = CompareByMaster(sortType, a.costumeId, b.costumeId);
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

	/// <summary>
	/// Order of two costume ids by their master rows, as auctionPutList sorts: rarity high first;
	/// HEAD/TOPS/BTMS put that wearType first; SEX_MALE ascending and SEX_FEMALE descending
	/// wearSexType. 0 when a row is missing or for other sort types.
	/// </summary>
	public static int CompareByMaster(COSTUME_SORT_TYPE sortType, int costumeIdA, int costumeIdB) {
		mstCostumeList mstList = MasterData.Instance.mstCostumeList;
		mstCostume a = mstList != null ? mstList.FindById(costumeIdA) : null;
		mstCostume b = mstList != null ? mstList.FindById(costumeIdB) : null;
		if (a == null || b == null) {
			return 0;
		}
		switch (sortType) {
		case COSTUME_SORT_TYPE.RARITY:		return b.rarityType - a.rarityType;
		case COSTUME_SORT_TYPE.HEAD:		return (a.wearType - mstCostume.WEAR_TYPE_HEAD + 3) % 3 - (b.wearType - mstCostume.WEAR_TYPE_HEAD + 3) % 3;
		case COSTUME_SORT_TYPE.TOPS:		return (a.wearType - mstCostume.WEAR_TYPE_TOPS + 3) % 3 - (b.wearType - mstCostume.WEAR_TYPE_TOPS + 3) % 3;
		case COSTUME_SORT_TYPE.BTMS:		return (a.wearType - mstCostume.WEAR_TYPE_BTMS + 3) % 3 - (b.wearType - mstCostume.WEAR_TYPE_BTMS + 3) % 3;
		case COSTUME_SORT_TYPE.SEX_MALE:	return a.wearSexType - b.wearSexType;
		case COSTUME_SORT_TYPE.SEX_FEMALE:	return b.wearSexType - a.wearSexType;
		}
		return 0;
	}
};

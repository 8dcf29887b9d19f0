/*
 * Holds auction listing status per costume and plus type, and returns sorted copies of the list
 * for display. GetSortedList copies the entries, then chooses a comparison by COSTUME_SORT_TYPE.
 * Several modes read costume master data from MasterData.Instance.mstCostumeList. Every comparison
 * falls back to costumeId when its main key ties, so equal keys still come out in a fixed order.
 * FindBy returns an entry that matches both costumeId and plusType.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

///
/// 出品状況(ハイドラオークション API).
/// 
public class auctionPut : IJsonBasedObject
{
	// コスチュームID.
	public int costumeId;
	// プラスタイプ.
	public int plusType;
	// 現在の出品数.
	public int currentPutCnt;
	// オークション出品時間.
	public long putAuctionDt;


	public auctionPut()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		this.costumeId = (int)jo.GetField ("costumeId").n;
		this.plusType = (int)jo.GetField ("plusType").n;
		this.currentPutCnt = (int)jo.GetField ("currentPutCnt").n;
		// Kept as a long server time; ToString also shows it converted through
		// Utility.ServerTimeToDateTime.
		this.putAuctionDt = jo.GetField ("putAuctionDt").n;

		return true;
	}
	
	public override string ToString()
	{
		string ret = "auctionPut:\n";
		ret += "{\n";
		ret += " costumeId = " + this.costumeId + "\n";
		ret += " plusType = " + this.plusType + "\n";
		ret += " currentPutCnt = " + this.currentPutCnt + "\n";
		ret += " plusType = " + this.plusType + "\n";
		ret += " putAuctionDt = " + this.putAuctionDt + "[ " + Utility.ServerTimeToDateTime(this.putAuctionDt) + " ]\n";
		ret += "}\n";
		return ret;
	}
}

public class auctionPutList : JSonBasedList<auctionPut>
{
	public auctionPutList() : base("auctionPutList")
	{
	}

	// ソートして返す.
	public List<auctionPut> GetSortedList(COSTUME_SORT_TYPE sorttype)
	{
		List<auctionPut> ret = null;				

		mstCostumeList mstList = MasterData.Instance.mstCostumeList;

		// Sorting works on a new list, so this list keeps its stored order; the copy holds the
		// same auctionPut objects.
		ret = new List<auctionPut> (this);

		switch (sorttype)
		{
		// Ascending putAuctionDt puts the earliest listing first; entries with equal times are
		// ordered by costumeId.
		case COSTUME_SORT_TYPE.NEW:
			ret.Sort ( delegate(auctionPut a, auctionPut b)
			          {
				int res = a.putAuctionDt.CompareTo(b.putAuctionDt);
				if (res == 0) {
					return a.costumeId - b.costumeId;
				}
				return res;
			});
			break;
		// When the master list is null, RARITY and the other master-based modes skip sorting and
		// return the copy in stored order.
		case COSTUME_SORT_TYPE.RARITY:
			if (mstList != null)
			{
				ret.Sort ( delegate(auctionPut a, auctionPut b)
				          {
					int res = 0;
					mstCostume mst_a = mstList.FindById ( a.costumeId );
					mstCostume mst_b = mstList.FindById ( b.costumeId );
					if (mst_a != null && mst_b != null)
					{
						// b minus a puts higher rarityType first. For example, a with rarity 5 and
						// b with rarity 3 give 3 - 5 = -2, so a comes first. If either master
						// entry is missing, res stays 0 and costumeId decides.
						res = mst_b.rarityType - mst_a.rarityType;
					}
					if (res == 0) {
						return a.costumeId - b.costumeId;
					}
					return res;
				});
			}
			break;
		case COSTUME_SORT_TYPE.PLUS:
			ret.Sort ( delegate(auctionPut a, auctionPut b)
			          {
				// Ascending plusType; equal plus types are ordered by costumeId.
				int res = a.plusType - b.plusType;
				if (res == 0) {
					return a.costumeId - b.costumeId;
				}
				return res;
			});
			break;
		case COSTUME_SORT_TYPE.HEAD:
			if (mstList != null)
			{
				ret.Sort ( delegate(auctionPut a, auctionPut b)
				          {
					int res = 0;
					mstCostume mst_a = mstList.FindById ( a.costumeId );
					mstCostume mst_b = mstList.FindById ( b.costumeId );
					if (mst_a != null && mst_b != null)
					{
						// Rotates wearType so WEAR_TYPE_HEAD maps to 0 and head items come first.
						// A wearType equal to WEAR_TYPE_HEAD gives (0 + 3) % 3 = 0, and one below
						// it gives (-1 + 3) % 3 = 2. The +3 keeps the operand non-negative for
						// values up to 3 below.
						int a_pos = (mst_a.wearType - mstCostume.WEAR_TYPE_HEAD + 3) % 3;
						int b_pos = (mst_b.wearType - mstCostume.WEAR_TYPE_HEAD + 3) % 3;
						res = a_pos - b_pos;
					}
					if (res == 0) {
						return a.costumeId - b.costumeId;
					}
					return res;
				});
			}
			break;
		case COSTUME_SORT_TYPE.TOPS:
			if (mstList != null)
			{
				ret.Sort ( delegate(auctionPut a, auctionPut b)
				          {
					int res = 0;
					mstCostume mst_a = mstList.FindById ( a.costumeId );
					mstCostume mst_b = mstList.FindById ( b.costumeId );
					if (mst_a != null && mst_b != null)
					{
						// Same rotation as the HEAD case, with WEAR_TYPE_TOPS mapped to 0 so tops
						// sort first.
						int a_pos = (mst_a.wearType - mstCostume.WEAR_TYPE_TOPS + 3) % 3;
						int b_pos = (mst_b.wearType - mstCostume.WEAR_TYPE_TOPS + 3) % 3;
						res = a_pos - b_pos;
					}
					if (res == 0) {
						return a.costumeId - b.costumeId;
					}
					return res;
				});
	}
	break;
case COSTUME_SORT_TYPE.BTMS:
	if (mstList != null)
	{
		ret.Sort ( delegate(auctionPut a, auctionPut b)
		          {
			int res = 0;
			mstCostume mst_a = mstList.FindById ( a.costumeId );
			mstCostume mst_b = mstList.FindById ( b.costumeId );
			if (mst_a != null && mst_b != null)
			{
				// Same rotation again, with WEAR_TYPE_BTMS mapped to 0 so bottoms sort first.
				int a_pos = (mst_a.wearType - mstCostume.WEAR_TYPE_BTMS + 3) % 3;
				int b_pos = (mst_b.wearType - mstCostume.WEAR_TYPE_BTMS + 3) % 3;
				res = a_pos - b_pos;
			}
			if (res == 0) {
				return a.costumeId - b.costumeId;
			}
			return res;
		});
	}
	break;
case COSTUME_SORT_TYPE.SEX_MALE:
	if (mstList != null)
	{
		ret.Sort ( delegate(auctionPut a, auctionPut b)
		          {
			int res = 0;
			mstCostume mst_a = mstList.FindById ( a.costumeId );
			mstCostume mst_b = mstList.FindById ( b.costumeId );
			if (mst_a != null && mst_b != null)
			{
				// Ascending wearSexType; SEX_FEMALE below uses the reverse order.
				res = mst_a.wearSexType - mst_b.wearSexType;
			}
			if (res == 0) {
				return a.costumeId - b.costumeId;
			}
			return res;
		});
	}
	break;
case COSTUME_SORT_TYPE.SEX_FEMALE:
	if (mstList != null)
	{
		ret.Sort ( delegate(auctionPut a, auctionPut b)
		          {
			int res = 0;
			mstCostume mst_a = mstList.FindById ( a.costumeId );
			mstCostume mst_b = mstList.FindById ( b.costumeId );
			if (mst_a != null && mst_b != null)
			{
				// b minus a gives descending wearSexType, the mirror of SEX_MALE.
				res = mst_b.wearSexType - mst_a.wearSexType;
			}
			if (res == 0) {
				return a.costumeId - b.costumeId;
			}
			return res;
		});
	}
	break;
}

// A sort type that matches no case returns the unsorted copy.
return ret;
}

public auctionPut FindBy(int costumeId, int plusType)
{
	// Both costumeId and plusType must match; an entry with the same costume but a different plus
	// type is not returned.
	return Find (i => i.costumeId == costumeId && i.plusType == plusType);
}

}

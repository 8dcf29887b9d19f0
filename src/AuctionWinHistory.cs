/*
 * Holds the auction win history: each entry has a winning price and a server time. The list
 * returns a copy sorted in one of four SORT_TYPE orders: newest, oldest, lowest price or highest
 * price.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

///
/// 落札履歴(ハイドラオークション API).
/// 
public class auctionWinHistory : IJsonBasedObject
{
	// 落札価格.
	public int winPrice;
	// 落札日時.
	public long winDt;

	public auctionWinHistory()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		this.winPrice = (int)jo.GetField ("winPrice").n;
		this.winDt = jo.GetField ("winDt").n;
	
		return true;
	}
	
	public override string ToString()
	{
		string ret = "auctionWinHistory:\n";
		ret += "{\n";
		ret += " winPrice = " + this.winPrice + "\n";
		ret += " winDt = " + this.winDt + "[ " + Utility.ServerTimeToDateTime(this.winDt) + " ]\n";
		ret += "}\n";
		return ret;
	}
}

public class auctionWinHistoryList : JSonBasedList<auctionWinHistory>
{

	public enum SORT_TYPE
	{
		NEW = 0 // 新着順
		, OLD // 古い順
		, LOW // 落札金額順（低）
		, HIGH // 落札金額順（高）
	}

	public auctionWinHistoryList()
		: base("auctionWinHistoryList")
	{
	}
	
	// ソートして返す.
	public List<auctionWinHistory> GetSortedList(SORT_TYPE sorttype)
	{
		List<auctionWinHistory> ret = null;				

		// Sorts a copy, so the stored order of this list is left unchanged.
		ret = new List<auctionWinHistory> (this);

		switch (sorttype)
		{
		case SORT_TYPE.NEW:
			ret.Sort ( delegate(auctionWinHistory a, auctionWinHistory b)
				{
					// Comparing b to a gives descending winDt, so the newest win comes first.
					return b.winDt.CompareTo(a.winDt);
				});
			break;
		case SORT_TYPE.OLD:
			ret.Sort ( delegate(auctionWinHistory a, auctionWinHistory b)
				{
					return a.winDt.CompareTo(b.winDt);
				});
			break;
		case SORT_TYPE.LOW:
			ret.Sort ( delegate(auctionWinHistory a, auctionWinHistory b)
				{
					// Ascending price by subtraction. Equal prices have no tiebreak, and List.Sort
					// is not stable, so their relative order can vary.
					return a.winPrice - b.winPrice;
				});
			break;
		case SORT_TYPE.HIGH:
			ret.Sort ( delegate(auctionWinHistory a, auctionWinHistory b)
				{
					return b.winPrice - a.winPrice;
				});
			break;
		}
		// A sort type that matches no case returns the unsorted copy.
		return ret;
	}
}

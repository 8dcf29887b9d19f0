/*
 * Keeps the user's auction records and returns sorted copies for four list views. Each view orders
 * first by a type group and then by newest dt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using zenlara;

public class userAuctionDealList : JSonBasedList<userAuctionDeal> {
	
	// ソートタイプ
	public enum SORT_TYPE {
		NEW = 0,		// 新着順
		EXHIBITION = 1,	// 出品中
		EXHIBIT_HIST = 2,	// 出品履歴順
		BID_HIST = 3,		// 入札履歴順
	};
	
	// ==========================================================================
	public userAuctionDealList(): base( "userAuctionDealList" ) {
	}
	
	public int GetExhibitionCount() {
		// Counts only the records with type 3.
		return FindAll( ( i ) => ( i.type == 3 ) ).Count;
	}
	
	// 指定ソート
	public List<userAuctionDeal> GetSortedList ( SORT_TYPE sorttype ) {
		List<userAuctionDeal> list = null;
		// Sorting a copy leaves the stored order untouched, so every call starts from the same
		// base.
		list = new List<userAuctionDeal>( this );
		switch( sorttype ) {
		case SORT_TYPE.NEW: // 新着順
			list.Sort( (a,b) => {
					return b.dt.CompareTo( a.dt );
				} );
			break;
		case SORT_TYPE.EXHIBITION: // 出品中
			list.Sort( (a,b) => {
					int value = 0;
					// 出品中順序
					// 出品(type=3)
					// 出品中(type=1)
					// 落札(type=2)
					int sa = (a.type - 3 + 3) % 3;
					// The rank here is type % 3. For a=3 and b=1, sa=0 and sb=1, so value=-1 and a
					// sorts first; equal ranks fall back to the newer dt first.
					int sb = (b.type - 3 + 3) % 3;
					value = sa - sb;
					return value == 0 ? b.dt.CompareTo( a.dt ) : value;
				} );
			break;
		case SORT_TYPE.EXHIBIT_HIST: // 出品履歴順
			list.Sort( (a,b) => {
					int value = 0;
					// 出品履歴順
					// 出品中(type=1)
					// 落札(type=2)
					// 出品(type=3)
					int sa = (a.type - 1 + 3) % 3;
					// The rank is (type+2) % 3, so type 1→0, 2→1, 3→2; for example, a=2 and b=3
					// give value -1.
					int sb = (b.type - 1 + 3) % 3;
					value = sa - sb;
					return value == 0 ? b.dt.CompareTo( a.dt ) : value;
				} );
			break;
		case SORT_TYPE.BID_HIST: // 入札履歴順
			list.Sort( (a,b) => {
					int value = 0;
					// 入札履歴順
					// 落札(type=2)
					// 出品(type=3)
					// 出品中(type=1)
					int sa = (a.type - 2 + 3) % 3;
					// The rank is (type+1) % 3, so type 2→0, 3→1, 1→2.
					int sb = (b.type - 2 + 3) % 3;
					value = sa - sb;
					return value == 0 ? b.dt.CompareTo( a.dt ) : value;
				} );
			break;
		}
		return list;
	}
};

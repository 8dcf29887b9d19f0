/*
 * Holds one auction record for the user (sequence, record type, costume, price and end time) read
 * from JSON; userAuctionDealList sorts these records by type and dt.
 */
using UnityEngine;
using zenlara;

public class userAuctionDeal : IJsonBasedObject {
	public long		seq;								// 固有シーケンス
	public int		type;								// 固有タイプ 1: 出品中 2: 落札 3: 出品（すでに落札が落札展示のものにも含まれる。 新しい順に並べ替えた場合に加味するため。)
	public long		costumeSerialNo;					// 武将衣装固有番号 武将衣装固有番号
	public int		costumeId;							// 武将衣装ID 武将衣装ID
	public int		plusType;							// 武将衣装プラスタイプ 武将衣装プラスタイプ
	public int		price;								// 価格
	public long		dt;									// オークション終了時間
	
	public userAuctionDeal() {
	}
	
	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// All seven keys are required; seq, costumeSerialNo and dt take the number without a cast,
		// and the rest are cast to int.
		seq = jo.GetField("seq").n;
		type = (int)jo.GetField("type").n;
		costumeSerialNo = jo.GetField("costumeSerialNo").n;
		costumeId = (int)jo.GetField("costumeId").n;
		plusType = (int)jo.GetField("plusType").n;
		price = (int)jo.GetField("price").n;
		dt = jo.GetField("dt").n;

		return true;
	}
	
	// ==========================================================================
	public override string ToString () {
		string s = "userAuctionDeal:\n";
		s += "{\n";
		s += " seq = " + seq + "\n";
		s += " type = " + type + "\n";
		// costumeSerialNo is parsed but not printed; dt is shown both raw and as local time.
		s += " costumeId = " + costumeId + "\n";
		s += " plusType = " + plusType + "\n";
		s += " price = " + price + "\n";
		s += " dt = " + dt + " [ " + Utility.ServerTimeToDateTime(dt).ToLocalTime() + " ]\n";
		s += "}\n";

		return s;
	}
};

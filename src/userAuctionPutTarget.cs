/*
 * Holds one costume the user could put up for auction, with its current put count and its protect,
 * equip and new flags. It is read from JSON and dumped as text.
 */
using UnityEngine;
using zenlara;

public class userAuctionPutTarget : IJsonBasedObject {
	public long		costumeSerialNo;					// 武将衣装固有番号 武将衣装固有番号
	public int		costumeId;							// 武将衣装ID 武将衣装ID
	public int		plusType;							// 武将衣装プラスタイプ 武将衣装プラスタイプ
	public int		currentPutCnt;						// 現在出品回数 現在出品回数
	public bool		isProtect;							// プロテクト 真偽
	public bool		isEquip;							// 装備中 真偽
	public bool		isNew;								// 新品 真偽 新品は１度も出品されていない衣装

	public userAuctionPutTarget() {
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		// All seven keys are required and read without HasField. Numbers go through .n, with the
		// three int fields truncated by the cast, and flags go through .b. Returns true once every
		// key has been read.
		costumeSerialNo = jo.GetField("costumeSerialNo").n;
		costumeId = (int)jo.GetField("costumeId").n;
		plusType = (int)jo.GetField("plusType").n;
		currentPutCnt = (int)jo.GetField("currentPutCnt").n;
		isProtect = jo.GetField("isProtect").b;
		isEquip = jo.GetField("isEquip").b;
		isNew = jo.GetField("isNew").b;

		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "userAuctionPutTarget:\n";
		s += "{\n";
		s += " costumeSerialNo = " + costumeSerialNo + "\n";
		s += " costumeId = " + costumeId + "\n";
		s += " plusType = " + plusType + "\n";
		s += " currentPutCnt = " + currentPutCnt + "\n";
		s += " isProtect = " + isProtect + "\n";
		s += " isEquip = " + isEquip + "\n";
		s += " isNew = " + isNew + "\n";
		s += "}\n";

		return s;
	}
};

/*
 * Holds one entry of the ranking by total deal count from the auction API. Each entry is read from
 * a JSON object with ranking, costumeId, plusType and value. The entries are collected in a
 * JSON-backed list named "auctionTotalDealCntRankingList".
 */
using UnityEngine;
using zenlara;

///
/// 総取引回数ランキング情報(ハイドラオークション API).
/// 
public class auctionTotalDealCntRanking : IJsonBasedObject
{
	// 順位.
	public int ranking;
	// コスチュームID.
	public int costumeId;
	// プラスID.
	public int plusType;
	// 値.
	public int value;

	public auctionTotalDealCntRanking()
	{
	}

	public bool ParseJSON (JSONObject jo)
	{
		// All four keys are read without a HasField check, so each must be present in every
		// ranking entry.
		this.ranking = (int)jo.GetField ("ranking").n;
		this.costumeId = (int)jo.GetField ("costumeId").n;
		this.plusType = (int)jo.GetField ("plusType").n;
		this.value = (int)jo.GetField ("value").n;
		
		return true;
	}
	
	public override string ToString()
	{
		string ret = "auctionTotalDealCntRanking:\n";
		ret += "{\n";
		ret += " ranking = " + this.ranking + "\n";
		ret += " costumeId = " + this.costumeId + "\n";
		ret += " plusType = " + this.plusType + "\n";
		ret += " value = " + this.value + "\n";
		ret += "}\n";
		return ret;
	}
}

///
/// 総取引回数ランキング情報リスト(ハイドラオークション API).
/// 
public class auctionTotalDealCntRankingList : JSonBasedList<auctionTotalDealCntRanking>
{

	public auctionTotalDealCntRankingList()
		: base("auctionTotalDealCntRankingList")
	{
	}

}

using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// One row of the ranking page: rank, costume card and the ranked amount (a deal count or a price).
/// </summary>
public class AuctionRankingItem : MonoBehaviour
{
	public enum TYPE
	{
		COUNT,	// 取引数
		PRICE,	// 取引価格
	}

	private const string FMT_RANK_JP = "{0:D}位";

	public AuctionItem prefabAuctionItem;
	public GameObject nodeAuctionItem;
	public Text textRank;
	public Text textTypeName;
	public Text textValue;

	private AuctionItem auctionItem;

	/// <summary>
	/// The page passes price as 0 for every type; the count or the price travels in value.
	/// </summary>
	public void SetData(TYPE type, int costumeId, int maxPlus, int rank, int value, long price)
	{
		if (auctionItem == null) {
			auctionItem = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		}
		if (auctionItem != null) {
			auctionItem.SetData(costumeId, maxPlus);
			auctionItem.SetActive(true);
		}

		textRank.text = string.Format(FMT_RANK_JP, rank);
		textTypeName.text = (type == TYPE.PRICE) ? "最高取引価格" : "取引数";
		textValue.text = value.ToString("#,0");
	}
}

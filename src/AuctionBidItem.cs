using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// One row of the bid page: the costume card, how many are listed and when the listing started.
/// A click hands the listing to AuctionPageBid.OnSelectItem.
/// </summary>
public class AuctionBidItem : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject nodeAuctionItem;
	public Text textCount;
	public Text textDate;

	private auctionPut data;
	private AuctionItem auctionItem;

	public void SetData(auctionPut data)
	{
		this.data = data;

		// The card is made once and reused when the page reuses this row.
		if (auctionItem == null) {
			auctionItem = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		}
		if (auctionItem != null) {
			// Only plusType 2 shows the costume's maxPlus, as on the other auction rows.
			int maxPlus = 0;
			if (data.plusType == 2) {
				mstCostume costume = MasterData.Instance.mstCostumeList.FindById(data.costumeId);
				if (costume != null) {
					maxPlus = costume.maxPlus;
				}
			}
			auctionItem.SetData(data.costumeId, maxPlus);
			auctionItem.onClick = OnClick;
			auctionItem.SetActive(true);
		}

		textCount.text = data.currentPutCnt.ToString("#,0");
		textDate.text = Utility.ServerTimeToString(data.putAuctionDt);
	}

	public void OnClick()
	{
		AudioManager.Instance.PlayButtonSE();
		// Needs an AuctionPageBid above this row in the hierarchy.
		GetComponentInParent<AuctionPageBid>().OnSelectItem(data);
	}
}

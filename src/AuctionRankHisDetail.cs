using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// Detail of one trade from the history page: costume, price and date. Closing returns 0.
/// </summary>
public class AuctionRankHisDetail : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject nodeAuctionItem;
	public Text textName;
	public Text textTypeName;
	public Text textPrice;
	public Text textDateName;
	public Text textDate;

	protected MenuPopup.OnFinishDelegate onFinish;

	public void SetData(userAuctionDeal item, MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;

		mstCostume costume = MasterData.Instance.mstCostumeList.FindById(item.costumeId);
		// Only plusType 2 shows the costume's maxPlus.
		int maxPlus = (item.plusType == 2 && costume != null) ? costume.maxPlus : 0;
		AuctionItem card = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		if (card != null) {
			card.SetData(item.costumeId, maxPlus);
			card.SetActive(true);
		}
		textName.text = (costume != null) ? costume.costumeName : string.Empty;

		// The same labels as the history row: 1 sold, 2 won, 3 running listing.
		switch (item.type) {
		case 1:
			textTypeName.text = "落札された価格";
			textDateName.text = "落札日";
			break;
		case 2:
			textTypeName.text = "落札した価格";
			textDateName.text = "落札日";
			break;
		case 3:
			textTypeName.text = "出品価格";
			textDateName.text = "出品日";
			break;
		}
		textPrice.text = item.price.ToString("#,0");
		textDate.text = Utility.ServerTimeToString(item.dt);
	}

	protected void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
		if (onFinish != null) onFinish((int)MenuPopup.RESULT.CANCEL);
	}
}

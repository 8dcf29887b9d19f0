/*
 * SetData fills the card, name, count and start date from one listing and keeps the listing for
 * the history button; OK and cancel close the popup before calling onFinish, so the caller's code
 * runs after this popup is gone.
 */
using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// Detail of a listing on the bid page. OK (bid) returns 1, cancel returns 0.
/// </summary>
public class AuctionBidDetail : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject nodeAuctionItem;
	public Text textName;
	public Text textCount;
	public Text textDate;

	private MenuPopup.OnFinishDelegate onFinish;
	private auctionPut item;

	public void SetData(auctionPut item, MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;
		this.item = item;

		// A costume id missing from the master gives null, so maxPlus falls to 0 and the name
		// shows empty.
		mstCostume costume = MasterData.Instance.mstCostumeList.FindById(item.costumeId);
		// Only plusType 2 shows the costume's maxPlus.
		int maxPlus = (item.plusType == 2 && costume != null) ? costume.maxPlus : 0;
		AuctionItem card = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		if (card != null) {
			card.SetData(item.costumeId, maxPlus);
			card.SetActive(true);
		}
		textName.text = (costume != null) ? costume.costumeName : string.Empty;
		// The count is grouped by thousands, e.g. 12345 shows as 12,345.
		textCount.text = item.currentPutCnt.ToString("#,0");
		textDate.text = Utility.ServerTimeToString(item.putAuctionDt);
	}

	void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		Close();
		if (onFinish != null) onFinish((int)MenuPopup.RESULT.OK);
	}

	public void OnHistory()
	{
		AudioManager.Instance.PlayButtonSE();
		MenuPopup.Instance.ShowAuctionDetailHistory(item.costumeId, item.plusType);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
		if (onFinish != null) onFinish((int)MenuPopup.RESULT.CANCEL);
	}
}

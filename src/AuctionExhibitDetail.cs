using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// Detail of an owned costume on the exhibit page. OK (exhibit) returns 1, cancel returns 0.
/// </summary>
public class AuctionExhibitDetail : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject nodeAuctionItem;
	public Text textName;
	public Text textCount;

	private MenuPopup.OnFinishDelegate onFinish;

	public void SetData(userAuctionPutTarget item, MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;

		mstCostume costume = MasterData.Instance.mstCostumeList.FindById(item.costumeId);
		// Only plusType 2 shows the costume's maxPlus.
		int maxPlus = (item.plusType == 2 && costume != null) ? costume.maxPlus : 0;
		AuctionItem card = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		if (card != null) {
			card.SetData(item.costumeId, maxPlus, item.isNew, item.isEquip, item.isProtect);
			card.SetActive(true);
		}
		textName.text = (costume != null) ? costume.costumeName : string.Empty;
		// How many times this costume has been listed so far.
		textCount.text = item.currentPutCnt.ToString("#,0");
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

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
		if (onFinish != null) onFinish((int)MenuPopup.RESULT.CANCEL);
	}
}

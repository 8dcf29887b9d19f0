/*
 * Show looks the costume up by serial number in the user's list and then in the master, fills the
 * name, description and card, and enables OK only when wearable; either button closes the popup
 * first and then reports through onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;

/// <summary>
/// Dress window for one costume. OK (only when wearable) returns 1 and the caller puts it on;
/// cancel returns 0.
/// </summary>
public class CharacterCostume : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject auctionItemNode;
	public Text textName;
	public Text textDescription;
	public Button buttonOK;

	AuctionItem auctionItem;
	MenuPopup.OnFinishDelegate onFinish;

	public void Show(long costumeSerialNo, bool wearable, MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;

		userCostume costume = GameData.Instance._userInfo.userCostumeList.FindBySerial(costumeSerialNo);
		// An unknown serial leaves the texts and card as they were, yet the window still opens.
		if (costume != null)
		{
			mstCostume mst = MasterData.Instance.mstCostumeList.FindById(costume.costumeId);
			if (mst != null)
			{
				textName.text = mst.costumeName;
				textDescription.text = mst.description;
			}

			// The card is made once and reused when Show runs again on the same window.
			if (auctionItem == null)
			{
				auctionItem = Utility.Instantiate<AuctionItem>(prefabAuctionItem, auctionItemNode);
			}
			if (auctionItem != null)
			{
				auctionItem.SetData(costume.costumeId, costume.plus, costume.isNew, costume.isEquip, costume.isProtect);
				auctionItem.gameObject.SetActive(true);
			}
		}

		buttonOK.interactable = wearable;
		gameObject.SetActive(true);
	}

	void Close(int ret)
	{
		MenuPopup.Instance.Close(gameObject);
		if (onFinish != null) { onFinish(ret); }
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		Close((int)MenuPopup.RESULT.OK);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close((int)MenuPopup.RESULT.CANCEL);
	}
}

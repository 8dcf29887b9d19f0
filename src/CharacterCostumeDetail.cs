/*
 * Show reads the costume by serial number from the user's list and the master and fills the texts,
 * bonuses and card; OnProtect sends the inverse of the current protect flag, and on success the
 * reply handler calls Show again with the stored serial to redraw it.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;

/// <summary>
/// Costume detail (long tap on a costume): card, name, description and bonuses. OnProtect toggles
/// the costume's protect flag on the server.
/// </summary>
public class CharacterCostumeDetail : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;
	public GameObject auctionItemNode;
	public Text textName;
	public Text textDescription;
	public Text textScore;
	public Text textStamina;
	public Text textPower;
	public Text textSpeed;
	public Text textBoost;
	public Text textLuck;

	AuctionItem auctionItem;
	/// <summary>
	/// Kept from Show so that OnProtect and its reply can find the same costume again.
	/// </summary>
	long costumeSerialNo;

	public void Show(long costumeSerialNo)
	{
		this.costumeSerialNo = costumeSerialNo;

		userCostume costume = GameData.Instance._userInfo.userCostumeList.FindBySerial(costumeSerialNo);
		// An unknown serial leaves every text and the card unchanged, though the window still
		// opens.
		if (costume != null)
		{
			mstCostume mst = MasterData.Instance.mstCostumeList.FindById(costume.costumeId);
			if (mst != null)
			{
				textName.text = mst.costumeName;
				textDescription.text = mst.description;
			}
			textScore.text = costume.bonusScore.ToString();
			textStamina.text = costume.bonusStamina.ToString();
			textPower.text = costume.bonusPower.ToString();
			textSpeed.text = costume.bonusSpeed.ToString();
			textBoost.text = costume.bonusBoost.ToString();
			textLuck.text = costume.bonusLuck.ToString();

			// Created only once, so the redraw after a protect change reuses the same card instead
			// of adding another.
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

		gameObject.SetActive(true);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnProtect()
	{
		userCostume costume = GameData.Instance._userInfo.userCostumeList.FindBySerial(costumeSerialNo);
		// A costume no longer in the list ignores the tap, with no sound and no request.
		if (costume != null)
		{
			AudioManager.Instance.PlayButtonSE();
			if (Client.Instance != null && Client.Instance.ProtectCostume(!costume.isProtect, costumeSerialNo, OnResultProtect))
			{
				Indicator.Show(false);
			}
		}
	}

	void OnResultProtect(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();

		if (result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		// The reply refreshed the costume list; show the new flag.
		Show(costumeSerialNo);
	}
}

/*
 * Fills three costume slots (head, tops and bottoms) with item views, using either the player's
 * own character or a partner's set costume list. For an own character, it looks the character up
 * by serial number in the user's character list, then finds each costume serial in the user's
 * costume list. The item views are created from one prefab on the first SetData call and reused
 * after that, so either overload can be called again on the same object. Own-character slots get a
 * long-tap handler that plays a sound and opens a costume detail popup, and partner slots have the
 * handler cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCharactorCostumeSet : MonoBehaviour
{
	public AuctionItem prefabAuctionItem;

	public GameObject nodeHead;
	public GameObject nodeTops;
	public GameObject nodeBtms;

	/// <summary>
	/// These stay null until the first SetData call creates them, and later calls only refresh
	/// them.
	/// </summary>
	AuctionItem CostumeItemHead;
	AuctionItem CostumeItemTops;
	AuctionItem CostumeItemBtms;

	long costumeSerialNoHead;
	long costumeSerialNoTops;
	long costumeSerialNoBtms;

	bool isFriendsData;

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Slot indices 0, 1 and 2 of GetCostumeSno map to head, tops and bottoms. If the character
	/// list or the character is missing, nothing is updated and the slots keep whatever they last
	/// showed.
	/// </summary>
	public void SetData(long characterSerialNo, int costumeSetNo)
	{
		isFriendsData = false;

		if (CostumeItemHead == null) {
			CostumeItemHead = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeHead);
		}
		if (CostumeItemTops == null) {
			CostumeItemTops = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeTops);
		}
		if (CostumeItemBtms == null) {
			CostumeItemBtms = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeBtms);
		}

		userCharacterList charaList = GameData.Instance._userInfo.userCharacterList;
		if (charaList != null) {

			userCharacter charactor = charaList.FindBySerialNo (characterSerialNo);
			if (charactor != null) {
				long sno0 = charactor.GetCostumeSno (0);
				long sno1 = charactor.GetCostumeSno (1);
				long sno2 = charactor.GetCostumeSno (2);
				UpdateData (sno0, sno1, sno2);
			}
		}
	}

	/// <summary>
	/// If the costume list is null, the serials are stored but no slot changes.
	/// </summary>
	private void UpdateData(long head, long tops, long btms)
	{
		this.costumeSerialNoHead = head;
		this.costumeSerialNoTops = tops;
		this.costumeSerialNoBtms = btms;

		userCostumeList userList = GameData.Instance._userInfo.userCostumeList;
		if (userList != null) {
			UpdateOne (CostumeItemHead, userList.FindBySerial(head));
			UpdateOne (CostumeItemTops, userList.FindBySerial(tops));
			UpdateOne (CostumeItemBtms, userList.FindBySerial(btms));
		}

	}

	private void UpdateOne(AuctionItem auctionItem, userCostume costume)
	{
		// A serial with no matching costume (an empty slot) hides that slot.
		if (auctionItem != null && costume == null) {
			auctionItem.gameObject.SetActive (false);
		}
		if (auctionItem != null && costume != null) {
			auctionItem.SetData (costume.costumeId, costume.plus, false,false,false,false,false);
			auctionItem.UpdateView ();
			auctionItem.gameObject.SetActive (true);
			// The delegate captures this costume, so each update replaces the handler, and a long
			// tap opens the serial from the latest update.
			auctionItem.onLongtap = delegate () {
				OnLongTap(costume.costumeSerialNo);
			};
		}
	}

	public void OnLongTap(long sno)
	{
		AudioManager.Instance.PlayButtonSE();
		MenuPopup.Instance.showCharacterCostumeDetail (sno);
	}

	/// <summary>
	/// Indices 0, 1 and 2 of setCostumeList map to head, tops and bottoms. Slots are never hidden
	/// here, and a null partner leaves every slot as it was.
	/// </summary>
	public void SetData(stagePartner partner)
	{
		isFriendsData = true;

		if (CostumeItemHead == null) {
			CostumeItemHead = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeHead);
		}
		if (CostumeItemTops == null) {
			CostumeItemTops = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeTops);
		}
		if (CostumeItemBtms == null) {
			CostumeItemBtms = zenlara.Utility.Instantiate<AuctionItem> (prefabAuctionItem, nodeBtms);
		}

		UpdateFiendOne (CostumeItemHead, partner, 0);
		UpdateFiendOne (CostumeItemTops, partner, 1);
		UpdateFiendOne (CostumeItemBtms, partner, 2);
	}

	private void UpdateFiendOne(AuctionItem auctionItem, stagePartner partner, int index)
	{
		if (auctionItem != null && partner != null) {
			int costumeId = partner.setCostumeList [index].costumeId;
			int plus = partner.setCostumeList [index].plus;
			auctionItem.SetData (costumeId, plus, false, false, false, false, false);
			auctionItem.UpdateView ();
			auctionItem.gameObject.SetActive (true);
			// Clearing onLongtap removes any handler left over from an earlier own-character
			// SetData on the same views.
			auctionItem.onLongtap = null;
		}
	}

}

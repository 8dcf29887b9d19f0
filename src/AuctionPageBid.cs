/*
 * Lists the bid candidates from the user's auctionPutList in the chosen costume sort and runs the
 * bid flow. Showing the page, or an auction info update while it is visible, rebuilds the list.
 * Selecting a row opens a detail popup; its OK opens a price popup, and confirming that sends
 * BidAuction. The reply hides the busy indicator, rebuilds the list, and shows either the server's
 * message or an API error dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class AuctionPageBid : MonoBehaviour
{
    public CharacterSort prefabCharacterSort;
    public AuctionBidDetail prefabAuctionBidDetail;
    public AuctionDetailBid prefabAuctionDetailBid;
    public AuctionBidItem prefabAuctionBidItem;
    public ScrollRect scrollView;
    public Text textCount;
    public Text textEmpty;

    /// <summary>
    /// Holds the enum's zero value until the sort popup reports a choice.
    /// </summary>
    private COSTUME_SORT_TYPE sortType;

    void Start()
    {
		
	}

	void Update()
	{
	}

	/// <summary>
	/// The list is rebuilt before activation, so the page never appears with stale rows.
	/// </summary>
	public void Show(bool b)
	{
		if (b) {
			UpdateList();
		}
		this.gameObject.SetActive(b);
	}

	public void OnUpdateAuctionInfo()
	{
		if (this.gameObject.activeSelf) {
			UpdateList();
		}
	}

    /// <summary>
    /// Rows are refilled by position and new ones are instantiated past the existing children; then
    /// trailing rows are destroyed. For example, 5 existing rows and 3 entries refill rows 0–2 and
    /// destroy rows 4 and 3.
    /// </summary>
    private void UpdateList()
	{
		GameObject content = scrollView.content.gameObject;
		int count = content.transform.childCount;
		int index = 0;
		auctionPutList list = GameData.Instance._userInfo.auctionPutList;
		if (list != null) {
			List<auctionPut> sortedList = list.GetSortedList(this.sortType);
			foreach (auctionPut item in sortedList) {
				AuctionBidItem card = null;
				if (index < count) {
					card = content.transform.GetChild(index).GetComponent<AuctionBidItem>();
				} else {
					card = Utility.Instantiate(prefabAuctionBidItem, content);
				}
				if (card != null) {
					card.SetData(item);
					card.gameObject.SetActive(true);
					index++;
				}
			}
		}
		for (int i = (count - 1); i >= index; i--) {
			Destroy(content.transform.GetChild(i).gameObject);
		}

        textCount.text = index.ToString("#,0");
        // The empty text shows only when no row was filled, which includes the case where
        // auctionPutList is null.
        textEmpty.gameObject.SetActive((index == 0));
    }


	public void OnSort()
	{
        AudioManager.Instance.PlayButtonSE();
		GameObject parent = MenuPopup.Instance.gameObject;
		GameObject obj = Utility.Instantiate(prefabCharacterSort.gameObject, parent);
		if (obj != null) {
			obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			// Any choice, even the current sort again, triggers a full rebuild.
			obj.GetComponent<CharacterSort>().onFinish = (int sort) => {
				this.sortType = (COSTUME_SORT_TYPE)sort;
				UpdateList();
			};
			obj.SetActive(true);
		}
	}

	public void OnSelectItem(auctionPut item)
	{
		AuctionBidDetail child = MenuPopup.Instance.AddChild<AuctionBidDetail>(null, prefabAuctionBidDetail);
		if (child != null) {
			child.SetData(item, (int ret) => {
				if (ret == (int)MenuPopup.RESULT.OK) { // 入札
					AuctionDetailBid child2 = MenuPopup.Instance.AddChild<AuctionDetailBid>(null, prefabAuctionDetailBid);
					if (child2 != null) {
						child2.onFinish = (bool b, int price) => {
							if (b && Client.Instance != null) {
								// The indicator is shown only when the request was actually sent;
								// OnResultBidAuction hides it again.
								if (Client.Instance.BidAuction(item.costumeId, item.plusType, price, OnResultBidAuction)) {
									Indicator.Show(false);
								}
							}
						};
					}
				}
			});
		}
	}

	private void OnResultBidAuction(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();
		// The list is rebuilt on failure as well, so the rows always reflect GameData after the
		// reply.
		UpdateList();
		if (result == Client.RESULTTYPE.SUCCESS) {
			zenlara.protocol.bidAuction parsed = (zenlara.protocol.bidAuction)protocol;
			MenuPopup.Instance.ShowDialogOK("入札", parsed.resultMsg, null, true);
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
		}
	}
}

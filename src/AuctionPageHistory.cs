/*
 * Lists the user's auction deals from userAuctionDealList as AuctionHistoryItem rows, sorted by
 * the deal list's own SORT_TYPE. Rows call back into OnSelectItem through GetComponentInParent, so
 * they must sit under this page. Deals of type 1 or 2 open a read-only detail popup. Type 3 opens
 * a cancel popup whose OK sends CancelPutAuction with the deal's seq, and the reply hides the
 * indicator, rebuilds the list and shows a result or error dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class AuctionPageHistory : MonoBehaviour
{
    public AuctionHistoryItem prefabAuctionHistoryItem;
    public ScrollRect scrollView;
    public Text textEmpty;

    public AuctionSortHistory prefabAuctionSortHistory;
    public AuctionExhibitCancel prefabAuctionExhibitCancel;
    public AuctionRankHisDetail prefabAuctionRankHisDetail;

    private userAuctionDealList.SORT_TYPE sortType;

    void Start()
    {
		
	}

	void Update()
	{
	}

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
    /// Uses the same reuse scheme as the other pages: existing rows are refilled by index, extra
    /// entries get new rows, and unused trailing rows are destroyed.
    /// </summary>
    private void UpdateList()
	{
		GameObject content = scrollView.content.gameObject;
		int count = content.transform.childCount;
		int index = 0;
		userAuctionDealList list = GameData.Instance._userInfo.userAuctionDealList;
		if (list != null) {
			List<userAuctionDeal> sortedList = list.GetSortedList(this.sortType);
			foreach (userAuctionDeal item in sortedList) {
				AuctionHistoryItem card = null;
				if (index < count) {
					card = content.transform.GetChild(index).GetComponent<AuctionHistoryItem>();
				} else {
					card = Utility.Instantiate(prefabAuctionHistoryItem, content);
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

        // Shown when no row was filled, which includes the case where the deal list is null.
        textEmpty.gameObject.SetActive((index <= 0));
    }


	public void OnSort()
	{
        AudioManager.Instance.PlayButtonSE();
		GameObject parent = MenuPopup.Instance.gameObject;
		AuctionSortHistory auctionSort = Utility.Instantiate(prefabAuctionSortHistory, parent);
		if (auctionSort != null) {
			auctionSort.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			// Unlike the bid and exhibit pages, picking the sort already in use skips the rebuild.
			auctionSort.onFinish = (int type) => {
				userAuctionDealList.SORT_TYPE sortType = (userAuctionDealList.SORT_TYPE)type;
				if (this.sortType != sortType) {
					this.sortType = sortType;
					UpdateList();
				}
			};
			auctionSort.gameObject.SetActive(true);
		}
	}

	public void OnSelectItem(userAuctionDeal item)
	{
		// Any deal type other than 1, 2 or 3 does nothing.
		if (item != null) {
			if (item.type == 1 || item.type == 2) { // 売買
				AuctionRankHisDetail child = MenuPopup.Instance.AddChild<AuctionRankHisDetail>(null, prefabAuctionRankHisDetail);
				if (child != null) {
					// The detail popup's result is ignored.
					child.SetData(item, (int ret) => {
					});
				}
			} else if (item.type == 3) {
				AuctionExhibitCancel child = MenuPopup.Instance.AddChild<AuctionExhibitCancel>(null, prefabAuctionExhibitCancel);
				if (child != null) {
					child.SetData(item, (int ret) => {
						if (ret == (int)MenuPopup.RESULT.OK) {
							if (Client.Instance != null) {
								// Cancellation is addressed by the deal's seq, and the indicator
								// is shown only when the request was sent.
								if (Client.Instance.CancelPutAuction(item.seq, OnResultCancelPutAuction)) {
									Indicator.Show(false);
								}
							}
						}
					});
				}
			}
		}
	}

	private void OnResultCancelPutAuction(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();
		// The list is rebuilt whether or not the cancel succeeded.
		UpdateList();
		if (result == Client.RESULTTYPE.SUCCESS) {
            string msg = "出品を取り下げました。\nアイテムは、プレゼントボックスに\n送られました。";
			MenuPopup.Instance.ShowDialogOK("出品取り消し", msg, null, true);
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
		}
	}
}

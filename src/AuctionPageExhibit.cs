/*
 * Shows the user's costumes that can be put up for auction and runs the listing flow, gated by
 * user rank and a cap on active listings. UpdateList rebuilds the rows from
 * userAuctionPutTargetList in the chosen sort and records the active listing count from
 * userAuctionDealList. OnSelectItem checks that count before opening any popup. Filled rows are
 * activated one per frame by Update. A confirmed price is sent with PutAuction, and the reply
 * refreshes the list and reports the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class AuctionPageExhibit : MonoBehaviour
{
    /// <summary>
    /// Filled with the current listing count and the cap of 5, both written as decimal integers.
    /// </summary>
    private const string FMT_EXHIBIT_COUNT_JP = "出品中のアイテム {0:D} / {1:D}";

    public AuctionExhibitItem prefabAuctionExhibitItem;
    public ScrollRect scrollView;
    public Text textEmpty;
    public Text textCount;
    public Text textExhibitCount;

    public AuctionSortExhibit prefabAuctionSortExhibit;
    public AuctionExhibitDetail prefabAuctionExhibitDetail;
    public AuctionExhibit prefabAuctionExhibit;

    private COSTUME_SORT_TYPE sortType;
    /// <summary>
    /// Set only by UpdateList. It stays 0 below rank 10 or when there is no deal list, so the cap
    /// check in OnSelectItem relies on the last refresh.
    /// </summary>
    private int exhibitCount;

    /// <summary>
    /// Rows filled by the latest UpdateList, in display order; Update walks this list looking for
    /// rows not yet activated.
    /// </summary>
    private List<AuctionExhibitItem> auctionExhibitItemList;

    void Start()
    {
		
	}

	void Update()
	{
		// Delay update menu item in order to improve scroll response
		if (this.auctionExhibitItemList != null) {
			foreach (AuctionExhibitItem item in this.auctionExhibitItemList) {
				// Only the first inactive row is activated per frame, so a list of 20 rows
				// finishes activating over 20 frames.
				if (!item.activated) {
					item.Activate();
					break;
				}
			}
		}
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

    private void UpdateList()
	{
        int index = 0;
		exhibitCount = 0;

		// Below rank 10 the scroll view is hidden and its rows are left untouched, while the
		// counters below still show 0 and 0 / 5.
		if (GameData.Instance._userData.rank < 10) {
			textEmpty.text = "オークションへの出品は、ランク" + 10 + "からできるようになります。";
			textEmpty.gameObject.SetActive(true);
			scrollView.gameObject.SetActive(false);
		} else {
			GameObject content = scrollView.content.gameObject;
			int count = content.transform.childCount;

			auctionExhibitItemList = new List<AuctionExhibitItem>();

			userAuctionDealList dealList = GameData.Instance._userInfo.userAuctionDealList;
			if (dealList != null) {
				exhibitCount = dealList.GetExhibitionCount();
			}

			userAuctionPutTargetList list = GameData.Instance._userInfo.userAuctionPutTargetList;
			if (list != null) {
				List<userAuctionPutTarget> sortedList = list.GetSortedList(this.sortType);
				foreach (userAuctionPutTarget item in sortedList) {
					AuctionExhibitItem card = null;
					if (index < count) {
						card = content.transform.GetChild(index).GetComponent<AuctionExhibitItem>();
					} else {
						card = Utility.Instantiate(prefabAuctionExhibitItem, content);
					}
					if (card != null) {
						card.SetData(item);
						card.SetActive(true);
						auctionExhibitItemList.Add(card);
						index++;
					}
				}
			}
			// Rows left over from a longer earlier list are destroyed from the last index down to
			// the first unused one.
			for (int i = (count - 1); i >= index; i--) {
				Destroy(content.transform.GetChild(i).gameObject);
			}

			scrollView.gameObject.SetActive(true);
			textEmpty.gameObject.SetActive(false);
		}

        textCount.text = index.ToString("#,0");
		textExhibitCount.text = string.Format(FMT_EXHIBIT_COUNT_JP, exhibitCount, 5);
    }

	public void OnSort()
	{
        AudioManager.Instance.PlayButtonSE();
		GameObject parent = MenuPopup.Instance.gameObject;
		AuctionSortExhibit auctionSort = Utility.Instantiate(prefabAuctionSortExhibit, parent);
		if (auctionSort != null) {
			auctionSort.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			auctionSort.onFinish = (int sort) => {
				this.sortType = (COSTUME_SORT_TYPE)sort;
				UpdateList();
			};
			auctionSort.gameObject.SetActive(true);
		}
	}

	public void OnSelectItem(userAuctionPutTarget item)
	{
		// At 5 or more active listings, the flow stops at a notice instead of opening the detail
		// popup.
		if (exhibitCount >= 5) {
			string msg = "出品数の最大値に達しています。\n出品を取り消すか、\n落札されるのをお待ちください。" +
				"\n\n<size=20>※出品取り消しは「取引履歴」から行えます。</size>";
			MenuPopup.Instance.ShowDialogOK("出品", msg, null, true);
		} else {
			AuctionExhibitDetail child = MenuPopup.Instance.AddChild<AuctionExhibitDetail>(null, prefabAuctionExhibitDetail);
			if (child != null) {
				child.SetData(item, (int ret) => {
					if (ret == (int)MenuPopup.RESULT.OK) { // 出品
						AuctionExhibit child2 = MenuPopup.Instance.AddChild<AuctionExhibit>(null, prefabAuctionExhibit);
						if (child2 != null) {
							child2.onFinish = (bool b, int price) => {
								if (b && Client.Instance != null) {
									// The listing is keyed by the costume's serial number rather
									// than its id, so one specific owned costume is put up.
									if (Client.Instance.PutAuction(item.costumeSerialNo, price, OnResultPutAuction)) {
										Indicator.Show(false);
									}
								}
							};
						}
					}
				});
			}
		}
	}

	private void OnResultPutAuction(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();
		// Refreshing here also updates exhibitCount, so the cap check sees the new listing.
		UpdateList();
		if (result == Client.RESULTTYPE.SUCCESS) {
			zenlara.protocol.putAuction parsed = (zenlara.protocol.putAuction)protocol;
            string msg = "出品しました。\n出品したアイテムは、\n取引履歴から確認できます。";
			MenuPopup.Instance.ShowDialogOK("出品", msg, null, true);
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
		}
	}
}

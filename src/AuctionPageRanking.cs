/*
 * Shows one of three auction rankings, chosen by RANKING_TYPE, as AuctionRankingItem rows in the
 * order the matching GameData list yields them. UpdateList dispatches to one builder per type.
 * Each builder reuses, adds and destroys rows the same way and reads costumeId, plusType, value
 * and ranking from its list. Showing the page resets it to the recent deal count ranking, and the
 * sort popup switches the type and rebuilds only when the type changes.
 */
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class AuctionPageRanking : MonoBehaviour
{
    /// <summary>
    /// Values are cast from the int that the sort popup reports, so they must match that popup's
    /// choice order of 0, 1 and 2.
    /// </summary>
    private enum RANKING_TYPE
    {
        RECENT_DEAL_COUNT = 0,
        TOTAL_DEAL_COUNT = 1,
        DEAL_PRICE = 2,
    }
    public AuctionRankingItem prefabAuctionRankingItem;
    public ScrollRect scrollView;
    public Text textEmpty;

    public AuctionSortRanking prefabAuctionSortRanking;

    private RANKING_TYPE type = RANKING_TYPE.RECENT_DEAL_COUNT;

    void Start()
    {
		
	}

	void Update()
	{
	}

	public void Show(bool b)
	{
		if (b) {
			// Reset on every show, so a ranking picked earlier is not kept once the page has been
			// hidden.
			this.type = RANKING_TYPE.RECENT_DEAL_COUNT;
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
		// An int outside 0–2, once cast, matches no case and leaves the rows untouched.
		switch (this.type) {
		case RANKING_TYPE.DEAL_PRICE: //高額
			UpdateListMaxDealPriceRanking();
			break;
		case RANKING_TYPE.RECENT_DEAL_COUNT: //直近
			UpdateListRecentlyDealCntRanking();
			break;
		case RANKING_TYPE.TOTAL_DEAL_COUNT: //総数
			UpdateListTotalDealCntRanking();
			break;
		}
	}

	/// <summary>
	/// Builds rows from the recent deal count ranking and displays them as TYPE.COUNT, with
	/// item.value as the count.
	/// </summary>
	private void UpdateListRecentlyDealCntRanking()
	{
		GameObject content = scrollView.content.gameObject;
		int count = content.transform.childCount;
		mstCostumeList mstList = MasterData.Instance.mstCostumeList;
		int index = 0;
		auctionRecentlyDealCntRankingList rankingList = GameData.Instance._userInfo.auctionRecentlyDealCntRankingList;
		if (rankingList != null) {
			foreach (auctionRecentlyDealCntRanking item in rankingList) {
				AuctionRankingItem card = null;
				if (index < count) {
					card = content.transform.GetChild(index).GetComponent<AuctionRankingItem>();
				} else {
					card = Utility.Instantiate(prefabAuctionRankingItem, content);
				}
				if (card != null) {
					int costumeId = item.costumeId;
					int maxPlus = 0;
					// price is always passed as 0; the ranked figure is carried in value instead.
					long price = 0;
					int value = item.value;
					int rank = item.ranking;
					// maxPlus comes from the costume master only for plusType 2 with the master
					// list loaded; plusType 1, for instance, keeps 0.
					if (item.plusType == 2 && mstList != null) {
						mstCostume cos = mstList.FindById(costumeId);
						if (cos != null) {
							maxPlus = cos.maxPlus;
						}
					}
					card.SetData(AuctionRankingItem.TYPE.COUNT, costumeId, maxPlus, rank, value, price);
					card.gameObject.SetActive(true);
					index++;
				}
			}
		}
		// Rows left over from a longer ranking are destroyed from the end; for example, 30 rows
		// before and 10 entries now destroys indices 29 down to 10.
		for (int i = (count - 1); i >= index; i--) {
			Destroy(content.transform.GetChild(i).gameObject);
		}

		textEmpty.gameObject.SetActive((index == 0));
	}

	/// <summary>
	/// Matches the recent builder except that it reads auctionTotalDealCntRankingList; its rows are
	/// also shown as TYPE.COUNT.
	/// </summary>
	private void UpdateListTotalDealCntRanking()
	{
		GameObject content = scrollView.content.gameObject;
		int count = content.transform.childCount;
		mstCostumeList mstList = MasterData.Instance.mstCostumeList;
		int index = 0;
		auctionTotalDealCntRankingList rankingList = GameData.Instance._userInfo.auctionTotalDealCntRankingList;
		if (rankingList != null) {
			foreach (auctionTotalDealCntRanking item in rankingList) {
                AuctionRankingItem card = null;
                if (index < count) {
					card = content.transform.GetChild(index).GetComponent<AuctionRankingItem>();
				} else {
					card = Utility.Instantiate(prefabAuctionRankingItem, content);
				}
				if (card != null) {
					int costumeId = item.costumeId;
					int maxPlus = 0;
					long price = 0;
					int value = item.value;
					int rank = item.ranking;
					if (item.plusType == 2 && mstList != null) {
						mstCostume cos = mstList.FindById(costumeId);
						if (cos != null) {
							maxPlus = cos.maxPlus;
						}
					}
					card.SetData(AuctionRankingItem.TYPE.COUNT, costumeId, maxPlus, rank, value, price);
					card.gameObject.SetActive(true);
					index++;
				}
			}
		}
		for (int i = (count - 1); i >= index; i--) {
			Destroy(content.transform.GetChild(i).gameObject);
		}

		textEmpty.gameObject.SetActive((index == 0));
	}

	/// <summary>
	/// Reads auctionMaxDealPriceRankingList and shows rows as TYPE.PRICE, so the amount arrives in
	/// value while price stays 0.
	/// </summary>
	private void UpdateListMaxDealPriceRanking()
	{
		GameObject content = scrollView.content.gameObject;
		int count = content.transform.childCount;
		mstCostumeList mstList = MasterData.Instance.mstCostumeList;
		int index = 0;
		auctionMaxDealPriceRankingList rankingList = GameData.Instance._userInfo.auctionMaxDealPriceRankingList;
		if (rankingList != null) {
			foreach (auctionMaxDealPriceRanking item in rankingList) {
				AuctionRankingItem card = null;
				if (index < count) {
					card = content.transform.GetChild(index).GetComponent<AuctionRankingItem>();
				} else {
					card = Utility.Instantiate(prefabAuctionRankingItem, content);
				}
				if (card != null) {
					int costumeId = item.costumeId;
					int maxPlus = 0;
					long price = 0;
					int value = item.value;
					int rank = item.ranking;
					if (item.plusType == 2 && mstList != null) {
						mstCostume cos = mstList.FindById(costumeId);
						if (cos != null) {
							maxPlus = cos.maxPlus;
						}
					}
					card.SetData(AuctionRankingItem.TYPE.PRICE, costumeId, maxPlus, rank, value, price);
					card.gameObject.SetActive(true);
					index++;
				}
			}
		}
		for (int i = (count - 1); i >= index; i--) {
			Destroy(content.transform.GetChild(i).gameObject);
		}

		// The empty text shows whenever no row was filled, including when the ranking list is
		// null.
		textEmpty.gameObject.SetActive((index == 0));
	}


    public void OnSort()
    {
		AudioManager.Instance.PlayButtonSE();
		// This sort popup is opened through MenuPopup.AddChild, whereas the other pages
		// instantiate theirs under the popup root and zero its sizeDelta.
		AuctionSortRanking child = MenuPopup.Instance.AddChild<AuctionSortRanking>(null, prefabAuctionSortRanking);
		if (child != null) {
			child.onFinish = (int type) => {
				if (this.type != (RANKING_TYPE)type) {
					this.type = (RANKING_TYPE)type;
					UpdateList();
				}
			};
		}
    }
}

using UnityEngine;
using UnityEngine.UI;

using zenlara;

/// <summary>
/// Win history of one costume: asks the server for it and lists each winning price with its date,
/// newest first.
/// </summary>
public class AuctionDetailHistory : MonoBehaviour
{
	public Text textName;
	public ScrollRect scrollView;
	public Text prefabTextHistory;	// one row: price and date
	public Text textEmpty;

	public void SetData(int costumeId, int plusType)
	{
		mstCostume costume = MasterData.Instance.mstCostumeList.FindById(costumeId);
		textName.text = (costume != null) ? costume.costumeName : string.Empty;
		textEmpty.gameObject.SetActive(false);

		if (Client.Instance != null) {
			// The indicator shows only when the request was sent; the result hides it.
			if (Client.Instance.GetAuctionWinHistory(costumeId, plusType, OnResultGetAuctionWinHistory)) {
				Indicator.Show(false);
			}
		}
	}

	private void OnResultGetAuctionWinHistory(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();
		if (result != Client.RESULTTYPE.SUCCESS) {
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
			return;
		}

		// The reply has put this costume's history into GameData.
		GameObject content = scrollView.content.gameObject;
		int index = 0;
		auctionWinHistoryList list = GameData.Instance.auctionWinHistoryList;
		if (list != null) {
			foreach (auctionWinHistory item in list.GetSortedList(auctionWinHistoryList.SORT_TYPE.NEW)) {
				Text row = Utility.Instantiate(prefabTextHistory, content);
				if (row != null) {
					row.text = item.winPrice.ToString("#,0") + "  " + Utility.ServerTimeToString(item.winDt);
					row.gameObject.SetActive(true);
					index++;
				}
			}
		}
		textEmpty.gameObject.SetActive(index == 0);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}

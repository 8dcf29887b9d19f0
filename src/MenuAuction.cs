/*
 * Runs the auction menu, whose four pages (bid, exhibit, ranking, history) are picked by page
 * index 0 to 3 and mirrored in the tab group. Show(true) requests auction info and sets page to -1
 * while the request is out, so SetupPage hides every page and shows the loading object. The
 * response handler moves page to 0 if it is still negative, refreshes all four pages and calls
 * SetupPage again. On first use, the auction help is shown once in a web view.
 */
using zenlara;
using zenlara.protocol;
using UnityEngine;

public class MenuAuction : MonoBehaviour
{
	/// <summary>
	/// Title passed to the web view for the auction help.
	/// </summary>
	private const string DIALOG_TITLE_JP = "オークション";

	public AuctionPageBid auctionPageBid;
	public AuctionPageExhibit auctionPageExhibit;
	public AuctionPageRanking auctionPageRanking;
	public AuctionPageHistory auctionPageHistory;
	public GameObject loadingData;
	public UITabGroup tabGroup;
	/// <summary>
	/// A value of -1 means auction info is loading; 0 to 3 select a page.
	/// </summary>
	private int page;

	private readonly string AUCTION_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/auction.html";

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void Show(bool b)
	{
		if (b) {
			// Puts the tab on the page from the previous showing before the request starts.
			tabGroup.Set(page);
			//オークショントップ画面情報取得
			if ((Client.Instance != null) && Client.Instance.GetAuctionInfo(delegate(Client.RESULTTYPE result, Protocol protocol)
				{
					Indicator.Hide();
					if (result == Client.RESULTTYPE.SUCCESS)
					{
						// Only a negative page is reset, so a tab picked with OnTab during loading
						// is kept.
						if (page<0) {
							page = 0;
						}
						auctionPageBid.OnUpdateAuctionInfo();
						auctionPageExhibit.OnUpdateAuctionInfo();
						auctionPageRanking.OnUpdateAuctionInfo();
						auctionPageHistory.OnUpdateAuctionInfo();
						SetupPage();
					}
					else
					{
						MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
					}
				}))
			{
				// This runs only when GetAuctionInfo returns true. Otherwise page keeps its
				// earlier value and no indicator is shown.
				page = -1;
				Indicator.Show(false);
			}
			SetupPage();

			FirstDescription();
		}
		gameObject.SetActive(b);
	}

	private void FirstDescription()
	{
		// The first-time flag is set and saved even when no web view is found, so the help is
		// tried only once.
		if (!GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Auction])
		{
			WebViewController webView = FindObjectOfType<WebViewController>();
			if (webView != null)
			{
				webView.Show(DIALOG_TITLE_JP, AUCTION_DESCRIPTION_URL);
			}
			GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Auction] = true;
			GameData.Instance.SaveDescription((int)GameData.FirstDescription.description_Auction);
		}
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuSceneController scene = FindObjectOfType<MenuSceneController>();
		scene.SetScene(MenuSceneController.SCENE.HOME);
	}

	public void OnTab(int idx)
	{
		AudioManager.Instance.PlayButtonSE();
		page = idx;
		SetupPage();
	}

	public void SetupPage()
	{
		auctionPageBid.Show(page == 0);
		auctionPageExhibit.Show(page == 1);
		auctionPageRanking.Show(page == 2);
		auctionPageHistory.Show(page == 3);

		tabGroup.Set(page);
		// The loading object is visible exactly while page is negative.
		loadingData.SetActive(page < 0);
	}

	public void OnAbout()
	{
		AudioManager.Instance.PlayButtonSE();
        MenuPopup p = FindObjectOfType<MenuPopup>();
		p.ShowAboutAuction();
	}
}

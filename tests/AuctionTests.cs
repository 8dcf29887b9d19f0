// Issue 10: the auction section (J29-J34): top and tabs, bid, exhibit, trade history and cancel,
// rankings and the win history of a costume.
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AuctionTests : GameTest
{
	const string Me = "100000001";

	// The menu, then the auction section from the side menu, loaded.
	MenuAuction Auction(int tab = 0)
	{
		MenuSceneController menu = Menu();
		menu.menuheader.OnSideMenuAuction();
		MenuAuction auction = menu.scene_auction;
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "getAuctionInfo") && !auction.loadingData.activeSelf));
		if (tab != 0) Press(auction, tab);
		return auction;
	}

	// A press on a tab of the strip.
	static void Press(MenuAuction auction, int tab)
	{
		auction.tabGroup.GetComponentsInChildren<UITab>()[tab].onClick.Invoke();
		Host.Frame();
	}

	static T[] Rows<T>(ScrollRect view) where T : Component
	{
		return view.content.GetComponentsInChildren<T>();
	}

	// Waits for the reply to the request and its dialog (no error logged on the way).
	T Answer<T>(string name) where T : Object
	{
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == name) && !Indicator.Instance.show && Find<T>() != null), string.Join("\n", Host.log));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("[error]"));
		return Find<T>();
	}

	// A running listing of the user's costume, as putAuction leaves it.
	void Listing(string userId, long serialNo, int price)
	{
		lock (server.Sync) {
			JsonObject costume = User(userId).A("userCostumeList").Find("costumeSerialNo", serialNo);
			User(userId).A("userCostumeList").Remove(costume);
			server.Listings.Add(new JsonObject {
				["seq"] = 900 + server.Listings.Count, ["userId"] = userId, ["costumeId"] = costume.I("costumeId"), ["plusType"] = 0,
				["bottomPrice"] = price, ["costume"] = costume, ["putDt"] = 1700000000,
			});
		}
	}

	long Crystal(string userId)
	{
		lock (server.Sync) return User(userId)["userData"].L("crystal");
	}

	// J29: the side menu's AUCTION loads getAuctionInfo (loading node meanwhile), shows the bid page
	// with the listings, opens the help on the first visit; the tabs switch pages, and About opens
	// the auction page.
	[Fact]
	public void AuctionTopLoadsAndTabsSwitchPages()
	{
		MenuSceneController menu = Menu();
		menu.menuheader.OnSideMenuAuction();
		MenuAuction auction = menu.scene_auction;
		Assert.True(auction.loadingData.activeSelf);
		Assert.False(auction.auctionPageBid.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => !auction.loadingData.activeSelf));

		Assert.True(auction.auctionPageBid.gameObject.activeSelf);
		Assert.Equal(2, Rows<AuctionBidItem>(auction.auctionPageBid.scrollView).Length);
		Assert.Equal("2", auction.auctionPageBid.textCount.text);
		Assert.Contains("http://help.example/app/zenlara/view/help/auction.html", Host.openedURLs);
		Assert.True(GameData.Instance.isFirst[4]);

		Press(auction, 2);
		Assert.True(auction.auctionPageRanking.gameObject.activeSelf);
		Assert.False(auction.auctionPageBid.gameObject.activeSelf);
		Assert.False(auction.tabGroup.GetComponentsInChildren<UITab>()[2].interactable);
		auction.OnAbout();
		Assert.Equal("http://help.example/about/auction", Host.openedURLs.Last());
	}

	// J30: a listing's row opens its detail, bid opens the price entry, OK sends bidAuction; the
	// crystals go to the seller, the costume to the bidder's present box, and resultMsg is shown.
	[Fact]
	public void BidBuysTheListingAndShowsTheResult()
	{
		MenuAuction auction = Auction();
		AuctionBidItem row = Rows<AuctionBidItem>(auction.auctionPageBid.scrollView).Single(r => ((auctionPut)Kit.Get(r, "data")).costumeId == 210004);
		row.OnClick();
		AuctionBidDetail detail = Find<AuctionBidDetail>();
		Assert.Equal("星のティアラ", detail.textName.text);
		detail.OnOK();
		AuctionDetailBid entry = Find<AuctionDetailBid>();
		entry.inputPrice.text = "600";
		entry.OnOK();

		DialogOK dialog = Answer<DialogOK>("bidAuction");
		JsonObject request = server.Requests.Last(r => r.name == "bidAuction").request;
		Assert.Equal(210004, request.I("costumeId"));
		Assert.Equal(600, request.I("tenderPrice"));
		Assert.Equal("落札しました。\n衣装はプレゼントボックスに届きます。", dialog.text.text);
		Assert.Equal(4400, Crystal(Me));
		Assert.Equal(1600, Crystal("100000002"));
		lock (server.Sync) Assert.Contains(User(Me).A("userPresentBoxList").OfType<JsonObject>(), p => p.I("distType") == 50 && p.I("distId") == 210004);
		Assert.Single(Rows<AuctionBidItem>(auction.auctionPageBid.scrollView));
	}

	// A bid below the listing's price is refused: the error is shown and nothing moves.
	[Fact]
	public void BidBelowThePriceIsRefused()
	{
		MenuAuction auction = Auction();
		auction.auctionPageBid.OnSelectItem(GameData.Instance._userInfo.auctionPutList.FindBy(210004, 0));
		Find<AuctionBidDetail>().OnOK();
		Find<AuctionDetailBid>().inputPrice.text = "499";
		Find<AuctionDetailBid>().OnOK();

		DialogNetError error = Answer<DialogNetError>("bidAuction");
		Assert.Contains("入札価格が現在の価格(500)に届いていません", error.text.text);
		Assert.Equal(5000, Crystal(Me));
		Assert.Equal(2, GameData.Instance._userInfo.auctionPutList.Count);
	}

	// J31: the exhibit page lists the user's costumes (worn and protected ones disabled, one at its
	// maxPlus shown so), a row opens its detail, exhibit opens the bottom-price entry, OK sends
	// putAuction; the costume leaves the list for the listing.
	[Fact]
	public void ExhibitPutsTheCostumeUpForAuction()
	{
		lock (server.Sync) User(Me).A("userCostumeList").Find("costumeSerialNo", 2010)["plus"] = 5;
		MenuAuction auction = Auction(1);
		AuctionPageExhibit page = auction.auctionPageExhibit;
		Host.RunFrames(15);
		AuctionExhibitItem[] rows = Rows<AuctionExhibitItem>(page.scrollView);
		Assert.Equal(11, rows.Length);
		Assert.Equal("出品中のアイテム 0 / 5", page.textExhibitCount.text);
		AuctionExhibitItem worn = rows.Single(r => ((userAuctionPutTarget)Kit.Get(r, "auctionPut")).costumeSerialNo == 2001);
		worn.OnClick();
		Assert.Null(Find<AuctionExhibitDetail>());
		Assert.Equal("+5", rows.Single(r => ((userAuctionPutTarget)Kit.Get(r, "auctionPut")).costumeSerialNo == 2010).GetComponentInChildren<AuctionItem>().textPlus.text);

		rows.Single(r => ((userAuctionPutTarget)Kit.Get(r, "auctionPut")).costumeSerialNo == 2004).OnClick();
		AuctionExhibitDetail detail = Find<AuctionExhibitDetail>();
		Assert.Equal("森の帽子", detail.textName.text);
		detail.OnOK();
		Find<AuctionExhibit>().inputPrice.text = "300";
		Find<AuctionExhibit>().OnOK();

		DialogOK dialog = Answer<DialogOK>("putAuction");
		Assert.Equal("出品しました。\n出品したアイテムは、\n取引履歴から確認できます。", dialog.text.text);
		Assert.Equal(2004, server.Requests.Last(r => r.name == "putAuction").request.L("costumeSerialNo"));
		Assert.Null(GameData.Instance._userInfo.userCostumeList.FindBySerial(2004));
		Assert.Equal("出品中のアイテム 1 / 5", page.textExhibitCount.text);
		Assert.Equal(10, Rows<AuctionExhibitItem>(page.scrollView).Length);
		userAuctionDeal deal = GameData.Instance._userInfo.userAuctionDealList.Single(d => d.type == 3);
		Assert.Equal(300, deal.price);
	}

	// With five listings running a sixth is not offered; below rank 10 nothing can be exhibited.
	[Fact]
	public void SixthListingAndLowRankAreRefused()
	{
		foreach (long serial in new long[] { 2004, 2005, 2006, 2007, 2009 }) Listing(Me, serial, 100);
		MenuAuction auction = Auction(1);
		AuctionPageExhibit page = auction.auctionPageExhibit;
		Host.RunFrames(10);
		Assert.Equal("出品中のアイテム 5 / 5", page.textExhibitCount.text);
		Rows<AuctionExhibitItem>(page.scrollView).First(r => ((userAuctionPutTarget)Kit.Get(r, "auctionPut")).costumeSerialNo == 2008).OnClick();
		Assert.Null(Find<AuctionExhibitDetail>());
		Assert.StartsWith("出品数の最大値に達しています。", Find<DialogOK>().text.text);

		lock (server.Sync) User(Me)["userData"]["rank"] = 9;
		auction.OnClose();
		Host.RunFrames(2);
		Find<MenuSceneController>().menuheader.OnSideMenuAuction();
		Assert.True(Host.RunUntil(() => GameData.Instance._userData.rank == 9 && !auction.loadingData.activeSelf));
		Press(auction, 1);
		Assert.Equal("オークションへの出品は、ランク10からできるようになります。", page.textEmpty.text);
		Assert.True(page.textEmpty.gameObject.activeSelf);
		Assert.False(page.scrollView.gameObject.activeSelf);
		Assert.Equal("出品中のアイテム 0 / 5", page.textExhibitCount.text);
	}

	// J32: the history lists the user's deals (sold, won, running); a deal opens its detail, a running
	// listing opens the cancel, and OK sends cancelPutAuction: the costume returns through the present
	// box. The sort puts the running listings first.
	[Fact]
	public void HistoryShowsDealsAndCancelsAListing()
	{
		Listing(Me, 2004, 250);
		MenuAuction auction = Auction(3);
		AuctionPageHistory page = auction.auctionPageHistory;
		Assert.Equal(3, Rows<AuctionHistoryItem>(page.scrollView).Length);

		page.OnSort();
		Find<AuctionSortHistory>().OnSelect((int)userAuctionDealList.SORT_TYPE.EXHIBITION);
		AuctionHistoryItem[] rows = Rows<AuctionHistoryItem>(page.scrollView);
		Assert.Equal("出品価格", rows[0].textTypeName.text);
		Assert.Equal("250", rows[0].textPrice.text);

		rows.First(r => r.textTypeName.text == "落札した価格").OnClick();
		AuctionRankHisDetail detail = Find<AuctionRankHisDetail>();
		Assert.Equal("450", detail.textPrice.text);
		Assert.Equal("星のティアラ", detail.textName.text);
		detail.OnCancel();

		rows[0].OnClick();
		AuctionExhibitCancel cancel = Find<AuctionExhibitCancel>();
		Assert.Equal("森の帽子", cancel.textName.text);
		cancel.OnOK();
		DialogOK dialog = Answer<DialogOK>("cancelPutAuction");
		Assert.Equal("出品を取り下げました。\nアイテムは、プレゼントボックスに\n送られました。", dialog.text.text);
		Assert.Equal(2, Rows<AuctionHistoryItem>(page.scrollView).Length);
		lock (server.Sync) {
			Assert.DoesNotContain(server.Listings, l => l.S("userId") == Me);
			Assert.Contains(User(Me).A("userPresentBoxList").OfType<JsonObject>(), p => p.I("distType") == 50 && p.I("distId") == 210003);
		}
	}

	// J33: the ranking page shows the recent deal counts; its sort switches to the highest prices.
	[Fact]
	public void RankingsListAndSort()
	{
		MenuAuction auction = Auction(2);
		AuctionPageRanking page = auction.auctionPageRanking;
		AuctionRankingItem[] rows = Rows<AuctionRankingItem>(page.scrollView);
		Assert.Equal(2, rows.Length);
		Assert.Equal(new[] { "1位", "取引数", "2" }, new[] { rows[0].textRank.text, rows[0].textTypeName.text, rows[0].textValue.text });

		page.OnSort();
		Find<AuctionSortRanking>().OnSelect(2);
		Host.Frame();
		Assert.Null(Find<AuctionSortRanking>());
		Assert.False(MenuPopup.Instance.dark.activeSelf);
		rows = Rows<AuctionRankingItem>(page.scrollView);
		Assert.Equal(3, rows.Length);
		Assert.Equal(new[] { "最高取引価格", "520" }, new[] { rows[0].textTypeName.text, rows[0].textValue.text });
		Assert.Equal("120", rows[2].textValue.text);
	}

	// J34: a listing's detail on the bid page opens the win history of its costume, which asks
	// getAuctionWinHistory and lists its prices, newest first; the list sorts LOW as the lowest price
	// first and HIGH as the highest (JOBS §12 item 19).
	[Fact]
	public void WinHistoryListsThePricesOfACostume()
	{
		MenuAuction auction = Auction();
		Rows<AuctionBidItem>(auction.auctionPageBid.scrollView).Single(r => ((auctionPut)Kit.Get(r, "data")).costumeId == 210004).OnClick();
		Find<AuctionBidDetail>().OnHistory();
		AuctionDetailHistory history = Find<AuctionDetailHistory>();
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "getAuctionWinHistory") && !Indicator.Instance.show));

		Assert.Equal(210004, Request("getAuctionWinHistory").I("costumeId"));
		Assert.Equal("星のティアラ", history.textName.text);
		Text[] rows = history.scrollView.content.GetComponentsInChildren<Text>();
		Assert.Equal(2, rows.Length);
		Assert.StartsWith("520  ", rows[0].text);
		Assert.StartsWith("450  ", rows[1].text);
		Assert.Equal(450, GameData.Instance.auctionWinHistoryList.GetSortedList(auctionWinHistoryList.SORT_TYPE.LOW)[0].winPrice);
		Assert.Equal(520, GameData.Instance.auctionWinHistoryList.GetSortedList(auctionWinHistoryList.SORT_TYPE.HIGH)[0].winPrice);
		history.OnClose();
		Assert.Null(Find<AuctionDetailHistory>());
	}
}

using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using GameServer;
using Xunit;
using zenlara.protocol;

// The menu's jobs (issue 6): web pages and support mail, stage and quest choice, present box, login
// bonus, missions, AP recovery and the crystal shop.
public class MenuJobsTests : GameTest
{
	const string MainUser = "100000001";

	// Runs until the count-th message of that name was answered (the indicator is down again).
	void Answered(string name, int count = 1)
	{
		Assert.True(Host.RunUntil(() => Sent(name) >= count && !Indicator.Instance.show), name);
	}

	// Sends through Client as a screen would and runs until the reply; returns the result.
	Client.RESULTTYPE Call(Func<Client.OnResultDelegate, bool> send, out Protocol reply)
	{
		Client.RESULTTYPE? result = null;
		Protocol got = null;
		Assert.True(send((r, p) => { result = r; got = p; }));
		Assert.True(Host.RunUntil(() => result != null));
		reply = got;
		return result.Value;
	}

	// J10: the support form (MenuMenu's button) opens the mailer with a mailto URL to the support
	// address that holds the user, the inquiry type chosen and the reply flag; the shop's legal
	// pages open their mstUrlList URL through the web view.
	[Fact]
	public void SupportFormMailsAndLegalPagesOpenTheirUrl()
	{
		Menu();
		MenuPopup.Instance.ShowMenu();
		Host.Frame();
		Find<MenuMenu>().OnSupport();
		Host.Frame();
		Support form = Find<Support>();
		form.InquiryType.GetComponentsInChildren<Toggle>().Single(t => t.name == "3").isOn = true;
		form.needReply.isOn = true;
		form.OnSend();

		string url = Host.openedURLs.Single();
		Assert.StartsWith("mailto:support@mail.example?subject=", url);
		Assert.Contains("レッドクイーン【お問い合わせ】", Uri.UnescapeDataString(url));
		string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
		Assert.Contains("ユーザーID：100000001\n", body);
		Assert.Contains("お問い合わせ種別：課金に関する不具合・お問い合わせ\n", body);
		Assert.Contains("返信：不要\n", body);

		form.OnClose();
		MenuPopup.Instance.ShowShopCrystal();
		Host.Frame();
		Find<ShopCrystal>().OnRegalTokutei();
		Find<ShopCrystal>().OnRegalSikin();
		Assert.Equal(new[] { "http://help.example/legal/tokutei", "http://help.example/legal/sikin" }, Host.openedURLs.Skip(1));
		NoErrors();
	}

	// J11: the home map shows a piece over each stage the user opened in the last opened area, and
	// the area's name; a tap on the piece lists the stage's quests (highest first), and choosing
	// one goes on to the pre-run setup with that quest selected. A stage number that recurs in
	// another area (area 2's stage 1, listed first) does not name area 1's stage.
	[Fact]
	public void TappingAStageListsItsQuestsAndChoosingOneGoesToSetup()
	{
		lock (server.Sync) server.Master.A("mstStageList").Insert(0, new JsonObject {
			["stageId"] = 1, ["areaId"] = 2, ["worldId"] = 1, ["stageName"] = "奥のステージ1", ["stageDetailName"] = "大樹の根元",
		});
		MenuSceneController menu = Menu();
		Host.Frame();
		MenuStageSelect map = menu.menuStageSelect;
		StageSelectPiece piece = Assert.Single(map.GetComponentsInChildren<StageSelectPiece>());
		Assert.Equal("ステージ1", piece.textStageName.text);
		Assert.True(map.stageSelectArea.gameObject.activeSelf);
		Assert.Equal("森の入口", map.stageSelectArea.textAreaName.text);
		// The banner plays its show animation.
		Assert.Equal(Animator.StringToHash("Base Layer.show"), map.stageSelectArea.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.False(map.stageSelectArrow.buttonPrev.interactable);
		Assert.False(map.stageSelectArrow.buttonNext.interactable);

		piece.OnClick();
		Host.Frame();
		InGameQuest list = Find<InGameQuest>();
		Assert.Equal("森の入口の小道", list.textStageName.text);
		InGameQuestItem[] rows = list.scrollContentView.GetComponentsInChildren<InGameQuestItem>();
		Assert.Equal(new[] { "スライム退治", "森の追いかけっこ", "はじめての捕獲" }, rows.Select(r => r.textQuestName.text));
		Assert.Equal("モンスターを倒せ", rows[0].textConditions.text);
		Assert.Equal("8", rows[0].textAPNum.text);

		rows[0].OnOK();
		Host.RunFrames(2);
		Assert.Equal(MenuSceneController.SCENE.SELECT_ITEM, menu.activeScene);
		Assert.Equal(3, GameData.Instance.selectedQuest.questId);
		Assert.Equal(1, GameData.Instance.selectedStageId);
		Assert.Null(Find<InGameQuest>());
		NoErrors();
	}

	// The map pages between the areas the user opened: it starts on the last one, an arrow (its
	// button, as wired) turns to the other, and each page shows only its own stages.
	[Fact]
	public void ArrowsPageTheMapBetweenOpenedAreas()
	{
		MenuSceneController menu = Menu("100000002");
		MenuStageSelect map = menu.menuStageSelect;
		StageSelectArrow arrows = map.stageSelectArrow;
		Assert.Equal("森の奥", map.stageSelectArea.textAreaName.text);
		Assert.Equal(2, Assert.Single(map.GetComponentsInChildren<StageSelectPiece>()).stageId);
		Assert.True(arrows.buttonPrev.interactable);
		Assert.False(arrows.buttonNext.interactable);

		arrows.buttonPrev.onClick.Invoke();
		Host.Frame();
		Assert.Equal("森の入口", map.stageSelectArea.textAreaName.text);
		Assert.Equal(1, Assert.Single(map.GetComponentsInChildren<StageSelectPiece>()).stageId);
		Assert.False(arrows.buttonPrev.interactable);
		Assert.True(arrows.buttonNext.interactable);
		NoErrors();
	}

	// J15: the present box lists the gifts; taking one moves that gift into the user's state,
	// taking all empties the box; each shows the server's message.
	[Fact]
	public void PresentBoxTakesOneGiftThenAll()
	{
		Menu();
		MenuPopup.Instance.ShowMenu();
		Host.Frame();
		Find<MenuMenu>().OnPresentBox();
		Answered("getPresentBoxInfo");
		PresentBox box = Find<PresentBox>();
		PresentBoxItem[] rows = box.sccrollView.content.GetComponentsInChildren<PresentBoxItem>();
		// The three seeded gifts and today's login bonus.
		Assert.Equal("4 / 100", box.textProgress.text);
		Assert.Equal("運営からのお詫び", rows[1].textTitle.text);
		Assert.Equal("×100", rows[1].textCount.text);

		rows[1].OnGet();
		Answered("receivePresentBox");
		Assert.Equal("1件のプレゼントを受け取りました", Find<DialogOK>().text.text);
		Assert.Equal(5100, GameData.Instance._userData.crystal);
		Host.Frame();
		Assert.Equal("3 / 100", box.textProgress.text);
		Find<DialogOK>().OnOK();

		int costumes = GameData.Instance._userInfo.userCostumeList.Count;
		box.OnGetAll();
		Answered("receivePresentBox", 2);
		Assert.Equal("3件のプレゼントを受け取りました", Find<DialogOK>().text.text);
		Assert.Equal(100 + 50 + 5, GameData.Instance._userData.magicCrystal);
		Assert.Equal(costumes + 1, GameData.Instance._userInfo.userCostumeList.Count);
		Assert.Equal("0 / 100", box.textProgress.text);
		Assert.True(box.textEmpty.gameObject.activeSelf);
		Assert.False(box.butonGetAll.activeSelf);
		lock (server.Sync) {
			Assert.Empty((JsonArray)User(MainUser)["userPresentBoxList"]);
			Assert.Equal(155, UserData().I("magicCrystal"));
		}
		NoErrors();
	}

	// J16: the login bonus lists every day with its reward; the day this login gave (loginType 2)
	// is described, and days received before draw their get icon at half alpha (JOBS §12 item 16).
	[Fact]
	public void LoginBonusListsTheDaysAndDescribesToday()
	{
		lock (server.Sync) {
			JsonArray days = (JsonArray)User(MainUser)["userLoginBonusList"];
			for (int i = 0; i < 3; i++) days[i]["loginType"] = 1;
		}
		Menu();
		MenuPopup.Instance.ShowMenu();
		Host.Frame();
		Find<MenuMenu>().OnLoginBox();
		Host.Frame();

		LoginBonus bonus = Find<LoginBonus>();
		LoginBonusItem[] items = bonus.Grid.GetComponentsInChildren<LoginBonusItem>();
		Assert.Equal(7, items.Length);
		Assert.Equal("「壁よけのお守り」 1個を獲得しました", bonus.textDescription.text);
		Assert.Equal("4回目", items[3].textLoginCnt.text);
		Assert.Equal("×1", items[3].textDistCnt.text);
		Assert.Equal(0.5f, items[0].iconGet.color.a);
		Assert.Equal(1f, items[3].iconGet.color.a);
		bonus.OnOK();
		Assert.Null(Find<LoginBonus>());
		NoErrors();
	}

	// J17: the mission screen lists the missions from the user's state (quests cleared: the normal
	// "first clear" is achieved); receiving pays it, and a second receive of the same mission (a second
	// tap on the row it was received from) is refused by the server with its dialog.
	[Fact]
	public void SecondReceiveOfAMissionIsRefused()
	{
		Menu();
		MenuPopup.Instance.ShowMission();
		Answered("getMissionInfo");
		MissionItem first = Find<Mission>().gridNormal.GetComponentsInChildren<MissionItem>()[0];
		Assert.Equal("はじめてのクリア", first.textName.text);
		Assert.True(first.buttonReceive.activeSelf);

		first.OnReceive();
		Answered("receiveMissionReward");
		first.OnReceive();
		Answered("receiveMissionReward", 2);
		Assert.Contains("受け取れる報酬がありません", Find<DialogNetError>().text.text);
		Assert.Equal(100 + 10, GameData.Instance._userData.magicCrystal);
		lock (server.Sync) Assert.Equal(110, UserData().I("magicCrystal"));
		NoErrors();
	}

	// J18: below the maximum AP, the header's AP button offers 10 magic crystals for a full
	// recovery; OK sends recoverActionPoint and the header shows the server's AP.
	[Fact]
	public void RecoverActionPointSpendsTenMagicCrystals()
	{
		lock (server.Sync) UserData()["actionPoint"] = 20;
		MenuSceneController menu = Menu();
		menu.menuheader.OnShopAP();
		Host.Frame();
		RecoverActionPoint popup = Find<RecoverActionPoint>();
		Assert.Equal("魔水晶10個で\nAPを95回復しますか？", popup.textDescription.text);
		Assert.Equal("90", popup.textAfterMagicCrystal.text);

		popup.OnOK();
		Answered("recoverActionPoint");
		Host.Frame();
		Assert.Equal("<color=#00ff00ff>115</color>/95", menu.menuheader.textAction.text);
		Assert.Equal("90", menu.menuheader.textMagicCrystal.text);
		lock (server.Sync) {
			Assert.Equal(115, UserData().I("actionPoint"));
			Assert.Equal(90, UserData().I("magicCrystal"));
		}
		Assert.Null(Find<RecoverActionPoint>());
		NoErrors();
	}

	// With the AP full the popup says so and offers only Cancel (nothing is sent); the server
	// refuses a recovery too, spending nothing.
	[Fact]
	public void ApRecoveryIsRefusedWhenTheApIsFull()
	{
		MenuSceneController menu = Menu();
		menu.menuheader.OnShopAP();
		Host.Frame();
		RecoverActionPoint popup = Find<RecoverActionPoint>();
		Assert.Equal("APは最大です。", popup.textDescription.text);
		Assert.False(popup.buttonOK.gameObject.activeSelf);
		Assert.Equal("100", popup.textAfterMagicCrystal.text);
		popup.OnCancel();
		Assert.Null(Find<RecoverActionPoint>());

		Protocol reply;
		Assert.Equal(Client.RESULTTYPE.API_FIALED, Call(Client.Instance.RecoverActionPoint, out reply));
		Assert.NotEqual(0, reply.resultType);
		Assert.Equal("行動力は満タンです", reply.dialogMsg);
		lock (server.Sync) Assert.Equal(100, UserData().I("magicCrystal"));
	}

	// J19: the crystal shop lists the goods; buying confirms the balances to come, sends buyCrystal,
	// and the completion shows the server's before and after crystals.
	[Fact]
	public void CrystalShopBuysCrystalsForMagicCrystals()
	{
		MenuSceneController menu = Menu();
		menu.menuheader.OnShopCrystal();
		Host.Frame();
		ShopCrystal shop = Find<ShopCrystal>();
		ShopCrystalItem[] goods = shop.scrollView.content.GetComponentsInChildren<ShopCrystalItem>();
		Assert.Equal(3, goods.Length);
		Assert.Equal("500 個", goods[1].textNumber.text);
		Assert.Equal("50", goods[1].textPrice.text);

		goods[1].OnBuy();
		Host.Frame();
		ShopCrystalConf conf = Find<ShopCrystalConf>();
		Assert.Equal("「水晶550個」を購入しますか", conf.textDescription.text);
		Assert.Equal("50", conf.textAfterMagicCrystal.text);
		Assert.Equal("5,500", conf.textAfterCrystal.text);
		conf.OnOK();
		Answered("buyCrystal");
		Host.Frame();

		ShopCrystalComp comp = Find<ShopCrystalComp>();
		Assert.Equal("5,000", comp.textCurrentCrystal.text);
		Assert.Equal("5,550", comp.textAfterCrystal.text);
		Assert.Equal("5,550", shop.textCrystal.text);
		Assert.Equal("50", shop.textMagicCrystal.text);
		lock (server.Sync) Assert.Equal(2, server.Requests.Last(r => r.name == "buyCrystal").request.I("goodsId"));
		comp.OnOK();
		Host.Frame();
		Assert.Null(Find<ShopCrystalComp>());
		Assert.Null(Find<ShopCrystalConf>());
		NoErrors();
	}

	// Too few magic crystals: the shop refuses before confirming (nothing is sent), and the server
	// refuses the purchase too, changing nothing.
	[Fact]
	public void CrystalPurchaseIsRefusedWithoutEnoughMagicCrystals()
	{
		lock (server.Sync) UserData()["magicCrystal"] = 30;
		MenuSceneController menu = Menu();
		menu.menuheader.OnShopCrystal();
		Host.Frame();
		ShopCrystal shop = Find<ShopCrystal>();
		shop.scrollView.content.GetComponentsInChildren<ShopCrystalItem>()[1].OnBuy();
		Host.Frame();
		Assert.Equal("魔水晶が足りません。", Find<DialogOK>().text.text);
		Assert.Null(Find<ShopCrystalConf>());
		Assert.Equal(0, Sent("buyCrystal"));

		Protocol reply;
		Assert.Equal(Client.RESULTTYPE.API_FIALED, Call(cb => Client.Instance.BuyCrystal(2, cb), out reply));
		Assert.Equal("魔水晶が足りません", reply.dialogMsg);
		lock (server.Sync) {
			Assert.Equal(30, UserData().I("magicCrystal"));
			Assert.Equal(5000, UserData().I("crystal"));
		}
	}
}

using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J22-J28: the character section (browse, change, unlock, level up, dress, protect) and the costume
// section (sell, synthesis) of the menu, and the refusals the server and the screens make.
public class CostumeTests : GameTest
{
	const string UserId = "100000001";
	MenuSceneController menu;

	// The menu, then a section from the side menu as its button opens it, its lists filled.
	MenuCharacter CharacterSection()
	{
		menu = Menu();
		menu.menuheader.OnSideMenuCharactor();
		Idle();
		return menu.scene_charactor;
	}

	MenuCostume CostumeSection(int tab)
	{
		menu = Menu();
		menu.menuheader.OnSideMenuCostume();
		if (tab != 0) menu.scene_costume.OnTab(tab);
		Idle();
		return menu.scene_costume;
	}

	// Presses a button that sends the given API and runs until the reply is handled and the lists
	// the screen rebuilds are filled.
	void Send(string api, Action press)
	{
		int sent = server.Requests.Count(r => r.name == api);
		press();
		Assert.True(Host.RunUntil(() => server.Requests.Count(r => r.name == api) > sent && !Indicator.Instance.show), string.Join("\n", Host.log));
		Idle();
	}

	static void Idle()
	{
		Assert.True(Host.RunUntil(() => !Indicator.Instance.show && UnityEngine.Object.FindObjectsOfType<CostumeList>().All(l => !l.isBusy)));
		Host.Frame();
	}

	// The card of a costume in a grid (the list's cell holds it once activated).
	static AuctionItem Card(CostumeList list, long serial)
	{
		return Item(list, serial).costumeItem.auctionItem;
	}

	static CostumeList.DisplayItem Item(CostumeList list, long serial)
	{
		return list.displayList.Single(i => i.costume.costumeSerialNo == serial);
	}

	JsonObject ServerCostume(long serial)
	{
		lock (server.Sync) return ((JsonArray)User(UserId)["userCostumeList"]).OfType<JsonObject>().FirstOrDefault(c => (long)c["costumeSerialNo"] == serial);
	}

	JsonObject ServerCharacter(long serial)
	{
		lock (server.Sync) return ((JsonArray)User(UserId)["userCharacterList"]).OfType<JsonObject>().First(c => (long)c["characterSerialNo"] == serial);
	}

	long ServerData(string field)
	{
		lock (server.Sync) return (long)User(UserId)["userData"][field];
	}

	void SetServerData(string field, long value)
	{
		lock (server.Sync) User(UserId)["userData"][field] = value;
	}

	static string DialogText<T>() where T : Component
	{
		T dialog = Find<T>();
		Assert.NotNull(dialog);
		return ((Text)dialog.GetType().GetField("text").GetValue(dialog)).text;
	}

	// J22: the section shows the active character's status, its worn costumes and the costume list
	// (what it cannot wear disabled, sortable); detail and a long tap on a worn slot open their
	// popups; the arrows page through the owned characters.
	[Fact]
	public void CharacterScreenShowsStatusCostumesAndPagesThroughCharacters()
	{
		lock (server.Sync) {
			((JsonArray)User(UserId)["userCharacterList"]).Add(new JsonObject {
				["characterSerialNo"] = 1002, ["characterId"] = 310001, ["characterLevel"] = 3,
				["setCostumeList"] = new JsonArray(2009, 0, 2011), ["isNew"] = false,
			});
		}
		MenuCharacter chr = CharacterSection();

		Assert.Equal("1 / 2", chr.textPage.text);
		Assert.Equal("リナ", chr.status.textCharStatusName.text);
		Assert.Equal("1", chr.status.textCharStatusLevelNum.text);
		Assert.Equal("130", chr.status.textCharStatusScoreNum.text);   // 100 + three worn costumes of 10
		Assert.Equal(210001, ((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemHead")).costumeId);
		Assert.Equal(220001, ((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemTops")).costumeId);
		CostumeList list = chr.costumeList.costumeList;
		Assert.Equal("11 / 100", chr.costumeList.textCount.text);
		Assert.Equal(new long[] { 2011, 2009 }, list.displayList.Where(i => i.isDisable).Select(i => i.costume.costumeSerialNo));
		Assert.True(Card(list, 2001).iconEquip.activeSelf);
		Assert.Contains("http://help.example/app/zenlara/view/help/character.html", Host.openedURLs);

		chr.costumeList.OnSort();
		Find<CharacterSort>().OnSelect((int)COSTUME_SORT_TYPE.PLUS);
		Idle();
		Assert.Equal(new long[] { 2010, 2008 }, list.displayList.Take(2).Select(i => i.costume.costumeSerialNo));

		chr.OnDetail();
		CharacterDetail detail = Find<CharacterDetail>();
		Assert.Equal("リナ", detail.textName.text);
		Assert.Equal("1 / 20", detail.textLevel.text);
		detail.OnClose();
		((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemHead")).OnLongTap();
		CharacterCostumeDetail costumeDetail = Find<CharacterCostumeDetail>();
		Assert.Equal("花のリボン", costumeDetail.textName.text);
		Assert.Equal("10", costumeDetail.textScore.text);
		costumeDetail.OnClose();

		chr.OnRightArrow();
		Idle();
		Assert.Equal("2 / 2", chr.textPage.text);
		Assert.Equal("カイ", chr.status.textCharStatusName.text);
		Assert.Equal("3", chr.status.textCharStatusLevelNum.text);
		Assert.Equal(210002, ((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemHead")).costumeId);
		// Its tops slot is empty: the first character's tops are no longer shown there.
		Assert.False(((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemTops")).gameObject.activeSelf);
		Assert.False(Item(list, 2009).isDisable);
		Assert.True(Item(list, 2001).isDisable);
		chr.OnRightArrow();
		Idle();
		Assert.Equal("1 / 2", chr.textPage.text);
		Assert.Equal("リナ", chr.status.textCharStatusName.text);
		Assert.True(((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemTops")).gameObject.activeSelf);
		NoErrors();
	}

	// J23: the change popup lists every character; buying one (crystals before and after shown)
	// unlocks it, selecting it stages it, and leaving the section commits it with changeCharacter.
	[Fact]
	public void BuyingAndChoosingACharacterChangesItOnLeaving()
	{
		MenuCharacter chr = CharacterSection();
		chr.OnChange();
		CharacterSelect select = Find<CharacterSelect>();
		CharacterSelectItem[] rows = select.content.GetComponentsInChildren<CharacterSelectItem>();
		Assert.Equal(new[] { "リナ", "カイ", "ミオ" }, rows.Select(r => r.textDebugCharacterName.text));
		Assert.False(rows[0].buttonSelect.gameObject.activeSelf);
		Assert.True(rows[1].buttonBuy.gameObject.activeSelf);
		Assert.Equal("300", rows[1].textCost.text);

		rows[1].OnBuy();
		CharacterUnlock unlock = Find<CharacterUnlock>();
		Assert.True(unlock.unlock.activeSelf);
		Assert.Equal("5,000", unlock.textCrystalBefore.text);
		Assert.Equal("4,700", unlock.textCrystalAfter.text);
		Send("buyCharacter", unlock.OnOK);

		Assert.Null(Find<CharacterUnlock>());
		Assert.Equal(4700, ServerData("crystal"));
		Assert.Equal("4,700", menu.menuheader.textCrystal.text);
		userCharacter kai = GameData.Instance._userInfo.userCharacterList.Find(c => c.characterId == 310001);
		Assert.NotNull(kai);
		rows = select.content.GetComponentsInChildren<CharacterSelectItem>();
		Assert.Equal(3, rows.Length);
		Assert.True(rows[1].buttonSelect.gameObject.activeSelf);

		rows[1].OnSelect();
		Idle();
		Assert.Null(Find<CharacterSelect>());
		Assert.Equal("カイ", chr.status.textCharStatusName.text);
		Assert.DoesNotContain(server.Requests, r => r.name == "changeCharacter");

		Send("changeCharacter", chr.OnBack);
		Assert.True(Host.RunUntil(() => menu.activeScene == MenuSceneController.SCENE.HOME));
		Assert.Equal(kai.characterSerialNo, ServerData("characterSerialNo"));
		Assert.Equal(kai.characterSerialNo, GameData.Instance._userData.characterSerialNo);
		NoErrors();
	}

	// Buying without enough crystals: the unlock popup offers the crystal shop instead and sends
	// nothing; the same request sent anyway is refused by the server.
	[Fact]
	public void BuyingWithoutEnoughCrystalsIsRefused()
	{
		SetServerData("crystal", 200);
		MenuCharacter chr = CharacterSection();
		chr.OnChange();
		Find<CharacterSelect>().content.GetComponentsInChildren<CharacterSelectItem>()[1].OnBuy();
		CharacterUnlock unlock = Find<CharacterUnlock>();
		Assert.False(unlock.unlock.activeSelf);
		Assert.True(unlock.toshop.activeSelf);
		unlock.OnOK();
		Assert.Null(Find<CharacterUnlock>());
		Assert.NotNull(Find<ShopCrystal>());
		Assert.DoesNotContain(server.Requests, r => r.name == "buyCharacter");

		zenlara.protocol.Protocol reply = Refused(done => Client.Instance.BuyCharacter(310001, done));
		Assert.Equal("水晶が足りません", reply.dialogMsg);
		Assert.Equal(200, ServerData("crystal"));
		Assert.Single(GameData.Instance._userInfo.userCharacterList);
		NoErrors();
	}

	// Sends a request as the game's screens do and returns the reply, which must be a refusal.
	zenlara.protocol.Protocol Refused(Func<Client.OnResultDelegate, bool> send)
	{
		Client.RESULTTYPE? result = null;
		zenlara.protocol.Protocol reply = null;
		Assert.True(send((r, p) => { result = r; reply = p; }));
		Assert.True(Host.RunUntil(() => result != null));
		Assert.Equal(Client.RESULTTYPE.API_FIALED, result);
		return reply;
	}

	// J24: level up confirms the step, pays magic power and shows the new level and stats with
	// its production and jingle.
	[Fact]
	public void LevelUpRaisesTheLevelWithItsProduction()
	{
		MenuCharacter chr = CharacterSection();
		chr.OnLevelUp();
		CharacterLevelUp win = Find<CharacterLevelUp>();
		Assert.Equal("リナ", win.textName.text);
		Assert.Equal("1", win.textLevelBefore.text);
		Assert.Equal("2", win.textLevelAfter.text);
		Send("levelUpCharacter", win.OnOK);

		Assert.Null(Find<CharacterLevelUp>());
		Assert.Equal(2, (int)ServerCharacter(1001)["characterLevel"]);
		Assert.Equal(19900, ServerData("magicPower"));
		Assert.Equal("2", chr.status.textCharStatusLevelNum.text);
		Assert.Equal("135", chr.status.textCharStatusScoreNum.text);   // 100 * 105% + 30
		Assert.Equal("19,900", menu.menuheader.textMagic.text);
		Assert.NotNull(chr.transform.Find("CharacterLevelUpProduction(Clone)"));
		Assert.Equal("rq_jin_02", ((AudioClip)Kit.Get(AudioManager.Instance, "playingJingle")).name);
		NoErrors();
	}

	// Levelling past the maximum: at max level the button shows a dialog and sends nothing; the
	// same request sent anyway is refused by the server.
	[Fact]
	public void LevellingPastMaxLevelIsRefused()
	{
		lock (server.Sync) User(UserId)["userCharacterList"][0]["characterLevel"] = 19;
		MenuCharacter chr = CharacterSection();
		chr.OnLevelUp();
		Send("levelUpCharacter", Find<CharacterLevelUp>().OnOK);
		Assert.Equal("20", chr.status.textCharStatusLevelNum.text);

		chr.OnLevelUp();
		Host.Frame();
		Assert.Equal("最大レベルです。", DialogText<DialogOK>());
		Assert.Null(Find<CharacterLevelUp>());
		Assert.Single(server.Requests, r => r.name == "levelUpCharacter");

		long magicPower = ServerData("magicPower");
		zenlara.protocol.Protocol reply = Refused(done => Client.Instance.LevelUpCharacter(1001, done));
		Assert.Equal("これ以上レベルを上げられません", reply.dialogMsg);
		Assert.Equal(20, (int)ServerCharacter(1001)["characterLevel"]);
		Assert.Equal(magicPower, ServerData("magicPower"));
		NoErrors();
	}

	// J25: a costume from the list opens the dress window; OK puts it on (its slot, the stats and
	// the list follow); what the character cannot wear cannot be confirmed.
	[Fact]
	public void DressingPutsTheCostumeOn()
	{
		MenuCharacter chr = CharacterSection();
		CostumeList list = chr.costumeList.costumeList;
		Card(list, 2005).OnClick();
		CharacterCostume win = Find<CharacterCostume>();
		Assert.Equal("森のジャケット", win.textName.text);
		Assert.True(win.buttonOK.interactable);
		Send("putOnCostume", win.OnOK);

		Assert.Null(Find<CharacterCostume>());
		lock (server.Sync) Assert.Equal("[2001,2005,2003]", ServerCharacter(1001)["setCostumeList"].ToJsonString());
		Assert.Equal(2005, GameData.Instance._userInfo.userCharacterList.FindBySerialNo(1001).GetCostumeSno(1));
		Assert.Equal(220003, ((AuctionItem)Kit.Get(chr.costumeSet, "CostumeItemTops")).costumeId);
		Assert.Equal("140", chr.status.textCharStatusScoreNum.text);   // the jacket gives 20
		Assert.True(Card(list, 2005).iconEquip.activeSelf);
		Assert.False(Card(list, 2002).iconEquip.activeSelf);

		Card(list, 2009).OnClick();
		win = Find<CharacterCostume>();
		Assert.False(win.buttonOK.interactable);
		win.OnCancel();
		Assert.Single(server.Requests, r => r.name == "putOnCostume");
		NoErrors();
	}

	// J26: a long tap on a costume of the synthesis page opens its detail; protect sets the flag on
	// the server, the detail's card shows it, and the sell page then keeps the costume out of reach.
	[Fact]
	public void ProtectingACostumeFromItsDetail()
	{
		MenuCostume section = CostumeSection(0);
		Card(section.pageSynthesis.costumeList, 2007).OnLongTap();
		CharacterCostumeDetail detail = Find<CharacterCostumeDetail>();
		Assert.Equal("花のブラウス", detail.textName.text);
		Assert.False(detail.GetComponentInChildren<AuctionItem>().iconProtect.activeSelf);
		Send("protectCostume", detail.OnProtect);

		Assert.True((bool)ServerCostume(2007)["isProtect"]);
		Assert.True(GameData.Instance._userInfo.userCostumeList.FindBySerial(2007).isProtect);
		Assert.True(detail.GetComponentInChildren<AuctionItem>().iconProtect.activeSelf);
		detail.OnClose();

		section.OnTab(1);
		Idle();
		Assert.True(Item(section.pageSell.costumeList, 2007).isDisable);
		NoErrors();
	}

	// J27: the sell page selects costumes (worn and protected ones disabled), shows count and price,
	// asks again for upgraded and rare ones, and sells them for magic power.
	[Fact]
	public void SellingCostumesGivesMagicPower()
	{
		CostumeSell sell = CostumeSection(1).pageSell;
		CostumeList list = sell.costumeList;
		Assert.Equal("11", sell.textCount.text);
		Card(list, 2001).OnClick();
		Card(list, 2011).OnClick();
		foreach (long serial in new long[] { 2008, 2007, 2004 }) Card(list, serial).OnClick();
		Host.Frame();
		Assert.Equal("3 / 10", sell.textSelect.text);
		Assert.Equal("580", sell.textPrice.text);   // 100 + 100 * 180% (+1) + 300
		Assert.True(sell.buttonSell.interactable);

		sell.OnSell();
		Assert.Contains("強化済み", DialogText<DialogOKCancel>());
		Find<DialogOKCancel>().OnOK();
		Assert.Contains("レア度の高い", DialogText<DialogOKCancel>());
		Find<DialogOKCancel>().OnOK();
		SynthesisSell_SellComf confirm = Find<SynthesisSell_SellComf>();
		Assert.Equal("20,000", confirm.textMagicBefore.text);
		Assert.Equal("20,580", confirm.textMagicAfter.text);
		Send("sellCostume", confirm.OnOK);

		Assert.Equal("2008|2007|2004", (string)server.Requests.Last(r => r.name == "sellCostume").request["costumeSerialNos"]);
		Assert.Null(ServerCostume(2007));
		Assert.Equal(20580, ServerData("magicPower"));
		Assert.Equal(8, GameData.Instance._userInfo.userCostumeList.Count);
		Assert.Equal("8", sell.textCount.text);
		Assert.Equal("0 / 10", sell.textSelect.text);
		Assert.Equal("20,580", menu.menuheader.textMagic.text);
		NoErrors();
	}

	// Selling a protected costume: one protected from its detail while chosen on the sell page is
	// refused by the server and stays.
	[Fact]
	public void SellingAProtectedCostumeIsRefused()
	{
		CostumeSell sell = CostumeSection(1).pageSell;
		Card(sell.costumeList, 2007).OnClick();
		Card(sell.costumeList, 2007).OnLongTap();
		Send("protectCostume", Find<CharacterCostumeDetail>().OnProtect);
		Find<CharacterCostumeDetail>().OnClose();

		sell.OnSell();
		Send("sellCostume", Find<SynthesisSell_SellComf>().OnOK);
		Assert.Contains("保護中の衣装は売却できません", DialogText<DialogNetError>());
		Assert.NotNull(ServerCostume(2007));
		Assert.Equal(20000, ServerData("magicPower"));
		Assert.NotNull(Find<SynthesisSell_SellComf>());
		NoErrors();
	}

	// J28: a costume chosen on the synthesis page lists its other copies as material; the chosen
	// ones give the new plus, its stats and the cost; synthesis pays it, uses the material up and
	// shows its production.
	[Fact]
	public void SynthesisRaisesPlusFromMaterial()
	{
		CostumeSynthesis page = CostumeSection(0).pageSynthesis;
		Card(page.costumeList, 2002).OnClick();
		Idle();
		SynthesisSell_Select select = Find<SynthesisSell_Select>();
		CostumeList materials = (CostumeList)Kit.Get(select, "costumeList");
		Assert.Equal(new long[] { 2008, 2007 }, materials.displayList.Select(i => i.costume.costumeSerialNo));
		Card(materials, 2008).OnClick();
		Card(materials, 2007).OnClick();
		Host.Frame();
		Assert.Equal("3", select.textPlusAfter.text);
		Assert.Equal("22", select.textScoreAfter.text);
		Assert.Equal("600", select.textMagicCost.text);   // 100 + 200 + 300 for steps 0, 1 and 2
		Assert.True(select.buttonOK.interactable);

		select.OnOK();
		SynthesisSell_SynComf confirm = Find<SynthesisSell_SynComf>();
		Assert.Equal("19,400", confirm.textMagicAfter.text);
		Send("conflateCostume", confirm.OnOK);

		Assert.Equal("2008|2007", (string)server.Requests.Last(r => r.name == "conflateCostume").request["materialSerialNos"]);
		Assert.Equal(3, (int)ServerCostume(2002)["plus"]);
		Assert.Null(ServerCostume(2008));
		Assert.Equal(19400, ServerData("magicPower"));
		Assert.Equal(22, GameData.Instance._userInfo.userCostumeList.FindBySerial(2002).bonusScore);
		SynthesisSell_Production production = Find<SynthesisSell_Production>();
		Assert.Equal("3", ((Text)Kit.Get(production, "textPlusAfter")).text);
		Assert.False(production.GetComponent<Animator>().GetBool("great_success"));
		Assert.Null(Find<SynthesisSell_Select>());
		Assert.Equal(9, page.costumeList.itemCount);
		NoErrors();
	}

	// Synthesis that takes a costume to its max plus evolves it into its evolveCostumeId at plus 0;
	// the production shows the new costume.
	[Fact]
	public void SynthesisToMaxPlusEvolvesTheCostume()
	{
		lock (server.Sync) {
			((JsonArray)User(UserId)["userCostumeList"]).Add(new JsonObject {
				["costumeSerialNo"] = 2012, ["costumeId"] = 210001, ["plus"] = 0, ["isNew"] = false, ["isProtect"] = false,
			});
		}
		CostumeSynthesis page = CostumeSection(0).pageSynthesis;
		Card(page.costumeList, 2010).OnClick();
		Idle();
		SynthesisSell_Select select = Find<SynthesisSell_Select>();
		CostumeList materials = (CostumeList)Kit.Get(select, "costumeList");
		Assert.True(Item(materials, 2001).isDisable);   // worn
		Card(materials, 2012).OnClick();
		Host.Frame();
		Assert.Equal("5", select.textPlusAfter.text);
		Assert.Equal("500", select.textMagicCost.text);
		select.OnOK();
		Send("conflateCostume", Find<SynthesisSell_SynComf>().OnOK);

		JsonObject evolved = ServerCostume(2010);
		Assert.Equal(210004, (int)evolved["costumeId"]);
		Assert.Equal(0, (int)evolved["plus"]);
		Assert.Null(ServerCostume(2012));
		SynthesisSell_Production production = Find<SynthesisSell_Production>();
		Assert.True(production.GetComponent<Animator>().GetBool("great_success"));
		Assert.Equal("星のティアラ", ((Text)Kit.Get(production, "textNewCostumeName")).text);
		Assert.Equal("40", ((Text)Kit.Get(production, "textScoreAfter")).text);
		NoErrors();
	}
}

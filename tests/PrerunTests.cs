using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Pre-run setup and the start of a run (issue 12, J12): the item-select page (character, boosters, AP),
// the partner page, Main.BeginRungame and the server's beginRunGame.
public class PrerunTests : GameTest
{
	const string Main1 = "100000001", Friend2 = "100000002";

	// J12: the quest's page shows its name, AP cost and five booster slots with their costs; the arrow
	// pages to the second character; a long tap describes a booster, a tap picks one; Play opens the
	// partner page, where scrolling picks the second partner; Start sends beginRunGame with those
	// values. The server spends the AP and the booster's magic power, the run's transaction and reward
	// tables reach GameData, and the game scene loads.
	[Fact]
	public void ChosenCharacterBoosterAndPartnerStartTheRun()
	{
		string passerby = NewUser("通りすがり");
		Prepare(u => u.A("userCharacterList").Add(new JsonObject {
			["characterSerialNo"] = 1002, ["characterId"] = 310002, ["characterLevel"] = 3, ["setCostumeList"] = new JsonArray(2004, 2005, 2006), ["isNew"] = false,
		}));
		MenuGameSelect page = Open(Menu(), 3);
		Assert.Equal("スライム退治", page.textQuestName.text);
		Assert.Equal("8", page.textAPCost.text);
		BoosterItem[] slots = Slots(page);
		Assert.Equal(new[] { 700000, 700003, 700005, 700007, 700009 }, slots.Select(s => s.boosterItemId));
		Assert.Equal("-150", slots[1].textCost.text);

		page.OnRightArrow();
		Host.Frame();
		Assert.Equal("2/2", page.textPage.text);
		Assert.Equal("ミオ", Status(page).textCharStatusName.text);

		// A long tap only describes; a tap picks.
		UIEventLongTap tap = slots[4].GetComponent<UIEventLongTap>();
		tap.OnPointerDown(new PointerEventData(null));
		Host.RunFrames(20);
		Assert.Equal("魔力が集まりやすい", page.textBoosterDesc.text);
		Assert.False(slots[4].isSelected);
		slots[1].OnClick();
		Assert.True(slots[1].isSelected);
		Assert.Equal("動物の足が遅くなる", page.textBoosterDesc.text);
		Assert.Equal(-150, GameData.Instance._userData.prepaymentMagicPower);

		page.OnPlay();
		Host.Frame();
		Assert.True(page.fiendScrollView.gameObject.activeInHierarchy);
		Assert.False(page.boosterItemList.activeInHierarchy);
		SelectFriendItem[] rows = page.fiendScrollView.content.GetComponentsInChildren<SelectFriendItem>();
		Assert.Equal(new[] { "フレンドユーザー", "通りすがり" }, rows.Select(r => r.textFriendName.text));
		Assert.Equal(new[] { true, false }, rows.Select(r => r.iconFriend.gameObject.activeSelf));
		Assert.Equal(Friend2, GameData.Instance.selectedPartner.partnerUserId);
		// Scrolling one row down snaps to the second partner.
		page.fiendScrollView.content.localPosition = new Vector3(0f, page.fiendScrollView.cellHeight, 0f);
		Host.Frame();
		Assert.Equal(passerby, GameData.Instance.selectedPartner.partnerUserId);
		Assert.Equal("リナ", Status(page).textCharStatusName.text);
		// A long tap on a partner's worn slot opens no detail (not the own costume shown before).
		((AuctionItem)Kit.Get(page.nodeMenuCharactorCostumeSet.GetComponentInChildren<MenuCharactorCostumeSet>(), "CostumeItemHead")).OnLongTap();
		Assert.Null(Find<CharacterCostumeDetail>());

		page.OnStart();
		Until(() => Host.loadedScene == "game");
		JsonObject begin = Request("beginRunGame");
		Assert.False(begin.B("isRetry"));
		Assert.Equal(3, begin.I("questId"));
		Assert.Equal(1002, begin.L("characterSerialNo"));
		Assert.Equal("700003", begin.S("boosterItemIds"));
		Assert.Equal(passerby, begin["stagePartner"].S("partnerUserId"));
		JsonObject rewards;
		lock (server.Sync) {
			Assert.Equal(95 - 8, UserData().I("actionPoint"));
			Assert.Equal(20000 - 150, UserData().I("magicPower"));
			Assert.Equal(server.Runs.Last().L("gameTransactionId"), GameData.Instance.gameTransactionId);
			rewards = server.Data.A("questRewardList").Find("questId", 3);
		}
		GameData data = GameData.Instance;
		Assert.Equal(rewards.A("rewardAnimalTouchList").Count, data.rewardAnimalTouchList.Count);
		Assert.Equal(rewards.A("rewardWinMonsterList").Count, data.rewardWinMonsterList.Count);
		Assert.Equal(new[] { 700003 }, data.selectedBoosterItemList);
		Assert.False(data.isTutorial);
	}

	// J12: the arrow stages the second character and Play opens the partner page; backing out to
	// the item page and home sends changeCharacter, so the server keeps the character chosen.
	[Fact]
	public void CharacterChosenBeforePlayIsSavedOnBackingOut()
	{
		Prepare(u => u.A("userCharacterList").Add(new JsonObject {
			["characterSerialNo"] = 1002, ["characterId"] = 310002, ["characterLevel"] = 3, ["setCostumeList"] = new JsonArray(2004, 2005, 2006), ["isNew"] = false,
		}));
		MenuSceneController menu = Menu();
		MenuGameSelect page = Open(menu, 3);
		page.OnRightArrow();
		page.OnPlay();
		page.OnBackSelectItem();
		page.OnBackHome();
		Until(() => Sent("changeCharacter") == 1 && !Indicator.Instance.show);
		Assert.Equal(1002, Request("changeCharacter").L("characterSerialNo"));
		lock (server.Sync) Assert.Equal(1002, UserData().L("characterSerialNo"));
		Assert.Equal(MenuSceneController.SCENE.HOME, menu.activeScene);
	}

	// J12: while quest 2 is not cleared, Play starts its tutorial run at once: no partner page, no
	// partner and no boosters.
	[Fact]
	public void UnclearedQuest2StartsFromPlayWithoutThePartnerPage()
	{
		MenuGameSelect page = Open(Menu(clearedQuests: 1), 2);
		Slots(page)[0].OnClick();
		page.OnPlay();
		Assert.False(page.select_friend.activeSelf);
		Until(() => Host.loadedScene == "game");
		JsonObject begin = Request("beginRunGame");
		Assert.Equal(2, begin.I("questId"));
		Assert.Equal("", begin.S("boosterItemIds"));
		Assert.Null(begin["stagePartner"]);
		Assert.True(GameData.Instance.isTutorial);
		lock (server.Sync) Assert.Equal(95 - 5, UserData().I("actionPoint"));
	}

	// No other player has a character, so the partner list comes empty: the page still opens, and
	// Start sends the run with no partner.
	[Fact]
	public void EmptyPartnerListOpensThePageAndStartsWithoutPartner()
	{
		Prepare(u => u.A("userCharacterList").Clear(), Friend2);
		MenuGameSelect page = Open(Menu(), 3);
		Assert.Empty(GameData.Instance._userInfo.stagePartnerList);
		Assert.Equal("スライム退治", page.textQuestName.text);
		page.OnPlay();
		Host.Frame();
		Assert.Null(GameData.Instance.selectedPartner);
		page.OnStart();
		Until(() => Host.loadedScene == "game");
		Assert.Null(Request("beginRunGame")["stagePartner"]);
	}

	// AP short with magic crystals: the cost shows red, Start asks to recover AP and sends
	// recoverActionPoint instead of the run; the recovered AP turns the cost back.
	[Fact]
	public void ApShortAsksToRecoverTheAp()
	{
		Prepare(u => u["userData"]["actionPoint"] = 3);
		MenuGameSelect page = Open(Menu(), 3);
		Assert.Equal(Color.red, page.textAPCost.color);
		page.OnPlay();
		page.OnStart();
		Host.Frame();
		DialogOKCancel ask = Find<DialogOKCancel>();
		Assert.Equal("魔水晶を１０個使い、APを回復しますか？", ask.text.text);
		ask.OnOK();
		Until(() => Sent("recoverActionPoint") == 1 && !Indicator.Instance.show);
		Host.Frame();
		Assert.Equal(3 + 95, GameData.Instance._userData.actionPoint);
		Assert.NotEqual(Color.red, page.textAPCost.color);
		Assert.Equal(0, Sent("beginRunGame"));
	}

	// AP short without magic crystals: Start offers the shop, which opens. The scene's own play button
	// (MenuSceneController.OnPlay) sends the run anyway; the server refuses it, spending nothing, and
	// the error dialog shows its message.
	[Fact]
	public void ApShortWithoutCrystalsOffersTheShopAndTheServerRefuses()
	{
		Prepare(u => { u["userData"]["actionPoint"] = 3; u["userData"]["magicCrystal"] = 0; u["userData"]["paidMagicCrystal"] = 0; });
		MenuSceneController menu = Menu();
		MenuGameSelect page = Open(menu, 3);
		page.OnPlay();
		page.OnStart();
		Host.Frame();
		Find<DialogOKCancel>().OnOK();
		Host.Frame();
		DialogOKCancel shop = Find<DialogOKCancel>();
		Assert.Equal("魔水晶がありません。\nショップで購入しますか？", shop.text.text);
		shop.OnOK();
		Host.Frame();
		Assert.NotNull(Find<ShopMagicCrystal>());
		Assert.Equal(0, Sent("recoverActionPoint") + Sent("beginRunGame"));

		menu.OnPlay();
		Until(() => Find<DialogNetError>() != null);
		Assert.Contains("行動力が足りません", Find<DialogNetError>().text.text);
		Assert.Equal("menu", Host.loadedScene);
		lock (server.Sync) {
			Assert.Equal(3, UserData().I("actionPoint"));
			Assert.Empty(server.Runs);
		}
	}

	// Magic power short: a booster dearer than the balance cannot be picked. Each pick is checked
	// against the balance alone, so two that together cost more are picked; the server refuses the run,
	// spending neither AP nor magic power, and the error dialog shows its message.
	[Fact]
	public void BoostersBeyondTheMagicPowerAreRefused()
	{
		Prepare(u => u["userData"]["magicPower"] = 150);
		MenuGameSelect page = Open(Menu(), 3);
		BoosterItem[] slots = Slots(page);
		slots[2].OnClick();
		Assert.False(slots[2].isSelected);
		Assert.Equal(0, GameData.Instance._userData.prepaymentMagicPower);
		slots[1].OnClick();
		slots[3].OnClick();
		Assert.True(slots[1].isSelected && slots[3].isSelected);
		Assert.Equal(-300, GameData.Instance._userData.prepaymentMagicPower);

		page.OnPlay();
		page.OnStart();
		Until(() => Find<DialogNetError>() != null);
		Assert.Equal("700003|700007", Request("beginRunGame").S("boosterItemIds"));
		Assert.Contains("魔力が足りません", Find<DialogNetError>().text.text);
		Assert.Equal("menu", Host.loadedScene);
		lock (server.Sync) {
			Assert.Equal(95, UserData().I("actionPoint"));
			Assert.Equal(150, UserData().I("magicPower"));
			Assert.Empty(server.Runs);
		}
	}

	// ---- helpers ----

	// The quest row's choice (MenuSceneController.OnSelectQuest) opens the item-select page.
	static MenuGameSelect Open(MenuSceneController menu, int questId)
	{
		menu.OnSelectQuest(questId);
		Host.RunFrames(2);
		Assert.Equal(MenuSceneController.SCENE.SELECT_ITEM, menu.activeScene);
		return menu.scene_select_game;
	}

	static BoosterItem[] Slots(MenuGameSelect page)
	{
		return page.boosterItemList.GetComponentsInChildren<BoosterItem>();
	}

	static MenuCharactorStatus Status(MenuGameSelect page)
	{
		return page.nodeMenuCharactorStatus.GetComponentInChildren<MenuCharactorStatus>();
	}
}

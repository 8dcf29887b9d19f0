using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J9: the menu scene, its header, its sections and the popup stack.
public class MenuTests : GameTest
{
	// INIT -> HOME once the sounds are loaded: curtain open, the menu's BGM, and the header's
	// counters from the userData the server sent.
	[Fact]
	public void MenuComesHomeWithTheCountersOfTheUser()
	{
		lock (server.Sync) {
			JsonObject d = (JsonObject)User("100000001")["userData"];
			d["rank"] = 10;
			d["actionPoint"] = 80;
			d["magicCrystal"] = 100;
			d["crystal"] = 1234;
			d["magicPower"] = 20000;
		}
		MenuSceneController menu = Menu();
		Host.RunFrames(2);

		Assert.True(AudioManager.Instance.isLoadFinished());
		Assert.False(StartScreen.Instance.IsClose());
		AudioSource bgm = (AudioSource)Kit.Get(AudioManager.Instance, "bgmSource");
		Assert.Equal("rq_bgm_001_loop", bgm.clip.name);
		Assert.True(menu.menuStageSelect.gameObject.activeSelf);
		Assert.Same(menu.objectsMap.cameraNode, menu.MainCamera.transform.parent);
		Assert.Same(menu.objectsMap.charactorNode, menu.Charactor.transform.parent);

		MenuHeader header = menu.menuheader;
		Assert.Equal("80/95", header.textAction.text);   // max AP of rank 10
		Assert.Equal("100", header.textMagicCrystal.text);
		Assert.Equal("1,234", header.textCrystal.text);
		Assert.Equal("20,000", header.textMagic.text);
		Assert.False(header.APView.activeSelf);
		Assert.True(header.BtnMenuOn.GetComponent<Button>().interactable);
		Assert.Contains(server.Requests, r => r.name == "login");
		NoErrors();
	}

	// Until quest 3 is cleared the menu runs as a tutorial and the side menu stays locked.
	[Fact]
	public void SideMenuIsLockedDuringTheTutorial()
	{
		MenuSceneController menu = Menu(clearedQuests: 1);
		Host.Frame();

		Assert.True(Main.Instance.IsTutrial());
		Assert.False(menu.menuheader.BtnMenuOn.GetComponent<Button>().interactable);
		Assert.False(menu.menuheader.BtnMenuOff.GetComponent<Button>().interactable);
	}

	// The counters follow each reply's userData; AP over the maximum is drawn green.
	[Fact]
	public void HeaderFollowsTheUserDataOfEachReply()
	{
		MenuSceneController menu = Menu();
		lock (server.Sync) {
			JsonObject d = (JsonObject)User("100000001")["userData"];
			d["actionPoint"] = 120;
			d["magicCrystal"] = 5;
		}
		menu.menuheader.OnSideMenuCharactor();
		menu.SetScene(MenuSceneController.SCENE.HOME);
		Assert.True(Host.RunUntil(() => GameData.Instance._userData.actionPoint == 120));
		Host.Frame();

		Assert.Equal("<color=#00ff00ff>120</color>/95", menu.menuheader.textAction.text);
		Assert.Equal("5", menu.menuheader.textMagicCrystal.text);
	}

	// MenuMenu (opened as its button does) stacks on the popup layer with the dark overlay; a popup
	// it opens hides it until that one closes; closing the last hides the overlay.
	[Fact]
	public void PopupsStackOverTheDarkOverlay()
	{
		Menu();
		MenuPopup popup = MenuPopup.Instance;
		Host.Frame();
		Assert.False(popup.dark.activeSelf);

		popup.ShowMenu();
		Host.Frame();
		MenuMenu menuMenu = Find<MenuMenu>();
		Assert.NotNull(menuMenu);
		Assert.True(popup.dark.activeSelf);

		menuMenu.OnOption();
		Host.Frame();
		MenuOption option = Find<MenuOption>();
		Assert.Same(popup.transform, option.transform.parent);
		Assert.False(menuMenu.gameObject.activeSelf);

		option.OnClose();
		Host.Frame();
		Assert.Null(Find<MenuOption>());
		Assert.True(menuMenu.gameObject.activeSelf);
		Assert.True(popup.dark.activeSelf);

		menuMenu.OnClose();
		Host.Frame();
		Assert.Null(Find<MenuMenu>());
		Assert.False(popup.dark.activeSelf);
		NoErrors();
	}

	// Each MenuMenu button opens its screen: popups on the stack, web pages through the web view,
	// and the title through the curtain.
	[Fact]
	public void MenuMenuButtonsOpenTheirScreens()
	{
		Menu();
		MenuPopup popup = MenuPopup.Instance;
		popup.ShowMenu();
		Host.Frame();
		MenuMenu menuMenu = Find<MenuMenu>();

		menuMenu.OnPresentBox();
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "getPresentBoxInfo") && !Indicator.Instance.show), string.Join("\n", Host.log));
		int gifts;
		lock (server.Sync) gifts = ((JsonArray)User("100000001")["userPresentBoxList"]).Count;
		Assert.Equal(gifts + " / 100", Find<PresentBox>().textProgress.text);
		Find<PresentBox>().OnClose();
		menuMenu.OnLoginBox();
		Assert.NotNull(Find<LoginBonus>());
		popup.Close<LoginBonus>();
		menuMenu.OnSupport();
		Assert.NotNull(Find<Support>());
		popup.Close<Support>();
		menuMenu.OnNews();
		menuMenu.OnWeb();
		menuMenu.OnHelp();
		Assert.Equal(new[] { "http://help.example/news", "http://help.example/top", "http://help.example/help" }, Host.openedURLs);
		menuMenu.OnBook();
		Host.Frame();
		Assert.True(menuMenu.gameObject.activeSelf);

		menuMenu.OnTitle();
		Assert.True(Host.RunUntil(() => Host.loadedScene == "title"));
		NoErrors();
	}

	// SetScene shows exactly the section asked for (from the side menu as its buttons do) with its
	// 3D anchor, and each section's back button returns home.
	[Fact]
	public void SideMenuSwitchesSectionsAndBackReturnsHome()
	{
		MenuSceneController menu = Menu();
		MenuHeader header = menu.menuheader;
		header.OnMenuOn();
		Host.RunFrames(5);
		Assert.Equal(-640f, header.sideMenuTransform.localPosition.y);
		Assert.True(header.BtnMenuOn.activeSelf);

		header.OnSideMenuCharactor();
		Host.RunFrames(5);
		Assert.Equal(MenuSceneController.SCENE.CHARACTOR, menu.activeScene);
		Assert.Equal(0f, header.sideMenuTransform.localPosition.y);
		Assert.True(menu.scene_charactor.gameObject.activeSelf);
		Assert.False(menu.menuStageSelect.gameObject.activeSelf);
		Assert.True(menu.objectsShop.gameObject.activeSelf);
		Assert.Same(menu.objectsShop.charactorNode, menu.Charactor.transform.parent);
		menu.scene_charactor.OnBack();
		Assert.True(Host.RunUntil(() => menu.activeScene == MenuSceneController.SCENE.HOME));

		header.OnSideMenuCostume();
		Host.RunFrames(5);
		Assert.True(menu.scene_costume.gameObject.activeSelf);
		Assert.True(menu.objectsAuction.gameObject.activeSelf);
		menu.scene_costume.OnBack();

		header.OnSideMenuGacha();
		Host.RunFrames(5);
		Assert.True(menu.scene_Gacha.gameObject.activeSelf);
		menu.scene_Gacha.OnBack();

		header.OnSideMenuAuction();
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "getAuctionInfo") && !menu.scene_auction.loadingData.activeSelf));
		menu.scene_auction.OnClose();

		header.OnSideMenuFriend();
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "getFriendInfo") && !Indicator.Instance.show));
		menu.scene_friend.OnBack();

		menu.SetScene(MenuSceneController.SCENE.SELECT_ITEM);
		Host.RunFrames(5);
		Assert.True(menu.scene_select_game.gameObject.activeSelf);
		Assert.True(menu.menuheader.APView.activeSelf);
		Assert.True(menu.objectsCharactor.gameObject.activeSelf);
		menu.scene_select_game.OnBackHome();
		Host.RunFrames(5);

		Assert.Equal(MenuSceneController.SCENE.HOME, menu.activeScene);
		Assert.True(menu.menuStageSelect.gameObject.activeSelf);
		Assert.True(menu.objectsMap.gameObject.activeSelf);
		foreach (MonoBehaviour section in new MonoBehaviour[] { menu.scene_charactor, menu.scene_costume, menu.scene_Gacha,
				menu.scene_auction, menu.scene_friend, menu.scene_select_game })
			Assert.False(section.gameObject.activeSelf, section.name);
		Assert.False(menu.objectsAuction.gameObject.activeSelf);
		Assert.False(menu.objectsShop.gameObject.activeSelf);
		NoErrors();
	}

	// Leaving the character section sends resetNewFlg (characters); the server clears the new marks,
	// and the reply brings them to the client.
	[Fact]
	public void LeavingTheCharacterSectionResetsTheNewFlags()
	{
		long serial;
		lock (server.Sync) {
			JsonObject costume = (JsonObject)((JsonArray)User("100000001")["userCostumeList"])[0];
			costume["isNew"] = true;
			serial = (long)costume["costumeSerialNo"];
		}
		MenuSceneController menu = Menu();
		Assert.True(GameData.Instance._userInfo.userCostumeList.FindBySerial(serial).isNew);

		menu.menuheader.OnSideMenuCharactor();
		Host.RunFrames(5);
		Assert.DoesNotContain(server.Requests, r => r.name == "resetNewFlg");
		menu.menuheader.OnSideMenuGacha();
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "resetNewFlg") && !GameData.Instance._userInfo.userCostumeList.FindBySerial(serial).isNew));

		Assert.Equal("1", (string)server.Requests.Last(r => r.name == "resetNewFlg").request["targetTypes"]);
		lock (server.Sync) Assert.DoesNotContain(((JsonArray)User("100000001")["userCostumeList"]).OfType<JsonObject>(), c => (bool)c["isNew"]);
		NoErrors();
	}
}

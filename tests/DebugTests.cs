using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J50-J54: the debug scene, opened by the host after boot (nothing in the game loads it).
public class DebugTests : GameTest
{
	// The device holds the main user's keys; boot to the title, then the host opens the debug scene.
	DebugMode OpenDebug()
	{
		Device();
		Boot();
		Host.LoadScene("debug");
		Host.Frame();
		return Find<DebugMode>();
	}

	// Picks the message in the API dropdown, presses Request and waits for the reply on screen.
	static string Request(DebugAPI api, string name)
	{
		api.OnAPISelect(api.APISelect.options.FindIndex(o => o.text == name));
		api.OnRequest();
		Assert.True(Host.RunUntil(() => api.result.text.StartsWith("=== PARSE JSON ===")));
		return api.result.text;
	}

	// J51: login, then getMasterData, sent raw to this machine's server; each reply shown and dumped.
	[Fact]
	public void ApiPageSendsLoginAndGetMasterDataToTheServerStandIn()
	{
		OpenDebug();
		DebugAPI api = Find<DebugAPI>();
		Assert.Equal(new[] { server.Address }, api.ServerSelect.options.Select(o => o.text));
		Assert.Equal(41, api.APISelect.options.Count);

		string shown = Request(api, "login");
		Assert.StartsWith("https://" + server.Address + "/rqn/login.rqn", api.request.text);
		Assert.Contains("--- login ---\nresultType = 0\n", shown);
		Assert.Contains("token = " + User("100000001")["token"], shown);
		Assert.Equal("100000001", (string)server.Requests.Last(r => r.name == "login").request["userId"]);
		Assert.True(server.Requests.Last(r => r.name == "login").secure);

		shown = Request(api, "getMasterData");
		Assert.Equal("all", (string)server.Requests.Last(r => r.name == "getMasterData").request["tableNames"]);
		Assert.Contains("--- getMasterData ---\nresultType = 0\n", shown);
		int quests = server.Data["master"]["mstQuestList"].AsArray().Count;
		Assert.Contains("[ masterDataInfo.mstQuestList ][ " + quests + " ]", shown);

		string[] dumps = Directory.GetFiles(Application.persistentDataPath, "APITEST_DUMP_*.txt");
		Assert.NotEmpty(dumps);
		Assert.Contains(dumps.Select(File.ReadAllText), d => d.Contains("/rqn/getMasterData.rqn") && d.Contains("RESULT") && d.Contains("mstQuestList"));
	}

	// J51: a refused message (no session yet) is shown as a failed parse with the server's reply.
	[Fact]
	public void ApiPageShowsAnErrorReplyAsSuch()
	{
		OpenDebug();
		string shown = Request(Find<DebugAPI>(), "getMasterData");
		Assert.StartsWith("=== PARSE JSON ===\n\nJSON Parse Error!!!!\n", shown);
		Assert.Contains("\"resultType\":2", shown);
		Assert.Contains("\"resultCode\":300", shown);
		Assert.DoesNotContain("masterDataInfo", shown);
	}

	// J52: after login, the master page lists every table and shows the quest table.
	[Fact]
	public void MasterPageShowsTheQuestTable()
	{
		DebugMode mode = OpenDebug();
		Request(Find<DebugAPI>(), "login");
		mode.OnSelectTab(1);
		Host.Frame();
		DebugMaster master = Find<DebugMaster>();
		Assert.Equal(MasterData.Instance.mstList.Select(l => l.Name()), master.select.options.Select(o => o.text));
		master.OnSelect(master.select.options.FindIndex(o => o.text == "mstQuestList"));
		Assert.StartsWith("mstQuestList\n\n", master.output.text);
		Assert.Contains("questName = はじめての捕獲", master.output.text);
		Assert.Contains("questName = スライム退治", master.output.text);
	}

	// J53: after login, the data page shows GameData and the logged-in user; the web page opens on this server.
	[Fact]
	public void DataPageShowsTheLoggedInUser()
	{
		DebugMode mode = OpenDebug();
		Request(Find<DebugAPI>(), "login");
		mode.OnSelectTab(2);
		Host.Frame();
		DebugData data = Find<DebugData>();
		Assert.Contains("userId = 100000001\n", data.output.text);
		data.OnSelect(1);
		Assert.Contains(" playerName = メインユーザー\n", data.output.text);
		Assert.Contains(" rank = 10\n", data.output.text);
		data.OnSelect(data.select.options.FindIndex(o => o.text == "userCharacterList"));
		Assert.StartsWith("userCharacterList", data.output.text);

		data.ShowDebugWeabpage();
		Assert.Equal("http://" + server.Address + "/syvolia/debug/dataEdit/viewDataEditMenu.rqn?userId=100000001", Host.openedURLs.Last());
	}

	// J54: the billing page shows the Android store page; the stand-in store answers unpaid.
	[Fact]
	public void PurchasePageRunsOnTheUnpaidStore()
	{
		DebugMode mode = OpenDebug();
		mode.OnSelectTab(3);
		Host.Frame();
		DebugPurchase purchase = Find<DebugPurchase>();
		Assert.True(purchase.pageANDROID.activeSelf);
		Assert.False(purchase.pageIOS.activeSelf);
		DebugPurchaseAndroid android = Find<DebugPurchaseAndroid>();
		Assert.Equal(3, android.ProductSelect.options.Count);

		android.onInitializeIAB();
		Assert.Contains("billingSupportedEvent", android.result.text);
		android.OnSelect(1);
		android.onPurchaseRealProduct();
		Assert.StartsWith("purchaseProduct magic_crystal_50", android.result.text);
		Assert.Contains("purchaseFailedEvent: ", android.result.text);
		android.onQueryInventory();
		Assert.Contains("total purchases: 0, total skus: 3", android.result.text);
		android.onConsumeTestPurchase();
		Assert.Contains("consumePurchaseFailedEvent", android.result.text);
	}

	// J50: the tabs show one page at a time; a negative index goes back to the title.
	[Fact]
	public void TabsSwitchPagesAndANegativeIndexGoesBackToTheTitle()
	{
		DebugMode mode = OpenDebug();
		Assert.Equal(new[] { true, false, false, false }, mode.pages.Select(p => p.activeSelf));
		mode.OnSelectTab(2);
		Assert.Equal(new[] { false, false, true, false }, mode.pages.Select(p => p.activeSelf));

		mode.OnSelectTab(-1);
		Host.Frame();
		Assert.Equal("title", Host.loadedScene);
		Assert.Equal(Main.SCENE.TITLE, Main.currentScene);
		Assert.Null(Find<DebugMode>());
		Assert.NotNull(Find<Title>());
	}
}

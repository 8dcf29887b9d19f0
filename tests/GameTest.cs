// Base of the tests: a fresh start of the game for each test, as a new process would have it: the host
// reset, a device of its own (PlayerPrefs file), no singletons left from the last test, and the server
// stand-in started in-process on a free loopback port.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly GameServer.Server server;
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// A test runs its frames on a thread of the pool and the test host's message loop holds another:
		// threads enough from the start, so the in-process server and the game's requests do not wait
		// for the pool to grow.
		ThreadPool.SetMinThreads(8, 8);
		Host.printLog = false;
		Host.Reset();
		Restart(Path.Combine(folder, "playerprefs.json"));
		server = GameServer.Server.Start();
		Host.trustedCertificate = server.Certificate;
		Scenes.Register(server.Address);
	}

	// A new process of the game on the device whose PlayerPrefs file is prefsPath (the same device when
	// null): the host reset and no singleton left. The server stand-in keeps running.
	protected void Restart(string prefsPath = null)
	{
		Host.Reset();
		if (prefsPath != null) {
			Host.prefsPath = prefsPath;
			Host.Reset();
		}
		// Static arrays are the code's fixed tables (set by their initialisers), not state: they stay.
		foreach (Type t in typeof(Main).Assembly.GetTypes()) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly && f.FieldType.IsClass && !f.FieldType.IsArray && f.FieldType.Assembly == t.Assembly && !t.ContainsGenericParameters)
					f.SetValue(null, null);
			}
		}
		Main.currentScene = Main.SCENE.BOOT;
		UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis("Horizontal", 0f);
	}

	public void Dispose()
	{
		Host.Reset();
		server.Stop();
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}

	protected JsonObject User(string userId)
	{
		lock (server.Sync) return server.Users[userId];
	}

	// The device already holds the keys of a user the server knows (the seeded main user by default).
	protected void Device(string userId = "100000001")
	{
		PlayerPrefs.SetString("deviceKey", (string)User(userId)["deviceKey"]);
		PlayerPrefs.SetString("userId", userId);
	}

	// Boot until the title is up and its curtain open.
	protected Title Boot()
	{
		Host.LoadScene("boot");
		Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Title>() != null && !StartScreen.Instance.IsClose()));
		return UnityEngine.Object.FindObjectOfType<Title>();
	}

	// The menu as a player reaches it: boot, tap on the title (login, download, sounds), then the menu
	// scene up to HOME with the curtain open. The title sends a user who has not cleared quest 1 into
	// the first run, and keeps the menu in tutorial mode until quest 3 is cleared, so the user's quests
	// up to clearedQuests count as cleared first (the default: past the tutorial).
	protected MenuSceneController Menu(string userId = "100000001", int clearedQuests = 3)
	{
		lock (server.Sync) {
			foreach (JsonNode q in (JsonArray)User(userId)["userStageQuestList"]) {
				if ((int)q["questId"] <= clearedQuests && (int)q["clearCnt"] == 0) q["clearCnt"] = 1;
			}
		}
		Device(userId);
		Boot().OnTouchStart();
		Assert.True(Host.RunUntil(() => Find<MenuSceneController>() != null
			&& Find<MenuSceneController>().activeScene == MenuSceneController.SCENE.HOME && !StartScreen.Instance.IsClose()));
		return Find<MenuSceneController>();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	// Runs frames until done; on failure shows the end of the game's log.
	protected static void Until(Func<bool> done, int frames = 5000)
	{
		Assert.True(Host.RunUntil(done, frames), string.Join("\n", Host.log.Skip(Math.Max(0, Host.log.Count - 30))));
	}

	protected static void NoErrors()
	{
		Assert.DoesNotContain(Host.log, l => l.StartsWith("[error]"));
	}

	// How many requests of that name the server received, and the last of them.
	protected int Sent(string name)
	{
		lock (server.Sync) return server.Requests.Count(r => r.name == name);
	}

	protected JsonObject Request(string name)
	{
		lock (server.Sync) return server.Requests.Last(r => r.name == name).request;
	}

	protected JsonObject UserData(string userId = "100000001")
	{
		return (JsonObject)User(userId)["userData"];
	}

	// Changes a user's state on the server, as its own play would have.
	protected void Prepare(Action<JsonObject> change, string userId = "100000001")
	{
		lock (server.Sync) change(server.Users[userId]);
	}

	// A user made by the server from its template (a new player), with no device holding its keys.
	protected string NewUser(string name)
	{
		lock (server.Sync) {
			string key = server.Dispatch("createDeviceKey", new JsonObject()).S("deviceKey");
			return server.Dispatch("createUser", new JsonObject { ["deviceKey"] = key, ["playerName"] = name, ["langType"] = 1 }).S("userId");
		}
	}

	// From the menu (past the tutorial), selects the own character (and the partner) as the item-select
	// page does and starts the run; course (when given) adds to the quest's course asset what its map
	// holds, before the run loads it.
	protected GameSceneController StartRun(int questId, string partnerUserId = null, Action<GameObject> course = null)
	{
		Menu();
		GameData data = GameData.Instance;
		data.selectedCharactorSno = data._userData.characterSerialNo;
		data.selectedCharactor = data._userInfo.userCharacterList.FindBySerialNo(data.selectedCharactorSno);
		data.selectedPartner = partnerUserId == null ? null : data._userInfo.stagePartnerList.Find(p => p.partnerUserId == partnerUserId);
		data.selectedBoosterItemList = null;
		Assert.True(Main.Instance.BeginRungame(questId, false));
		Until(() => Host.loadedScene == "game");
		if (course != null) course(Resources.Load<QuestInfo>("quest/Quest_" + questId.ToString("D3")).transform.Find("Course").gameObject);
		Until(() => Find<GameSceneController>() != null && Find<GameSceneController>().phase == GameSceneController.PHASE.PLAY);
		return Find<GameSceneController>();
	}

	// A flick up on the run's touch panel.
	protected static void FlickUp()
	{
		TouchInput input = Find<TouchInput>();
		UnityEngine.EventSystems.PointerEventData e = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1, position = new Vector2(360f, 640f) };
		input.OnPointerDown(e);
		input.OnBeginDrag(e);
		e.position = new Vector2(360f, 740f);
		input.OnDrag(e);
		input.OnEndDrag(e);
		input.OnPointerUp(e);
	}
}

// Base of the tests: a fresh start of the game for each test, as a new process would have it: the host
// reset, a device of its own (PlayerPrefs file), no singletons left from the last test, and the server
// stand-in started in-process on a free loopback port.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly GameServer.Server server;
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.printLog = false;
		Host.Reset();
		Restart(Path.Combine(folder, "playerprefs.json"));
		server = GameServer.Server.Start();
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
}

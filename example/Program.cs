// The host's part: starts the game as the engine would (the boot scene, then frames) against the
// server stand-in on this machine, prints what the game logs and each scene it loads, and taps the
// title once as a player would.
//   dotnet run --project example [-- --server HOST:PORT] [--frames N] [--new-user]
// Without --server (or GAME_SERVER) it starts the server stand-in in-process on a free loopback port.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		int frames = 6000;
		bool newUser = false;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
			else if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
			else if (args[i] == "--new-user") newUser = true;
		}

		GameServer.Server local = null;
		if (string.IsNullOrEmpty(server)) {
			local = GameServer.Server.Start();
			local.verbose = true;
			server = local.Address;
			Host.trustedCertificate = local.Certificate;
			Console.WriteLine("[host] server stand-in on " + server);
		}
		else if (File.Exists(GameServer.Server.CertificateFile)) {
			// The certificate the server stand-in's command line wrote, trusted as a device would.
			Host.trustedCertificate = System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadCertificateFromFile(GameServer.Server.CertificateFile);
		}

		// A device of its own for each run: an empty one (--new-user), or one where the server's
		// first user already plays.
		Host.prefsPath = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId, "playerprefs.json");
		if (!newUser && local != null) {
			System.Text.Json.Nodes.JsonObject user = First(local);
			PlayerPrefs.SetString("deviceKey", (string)user["deviceKey"]);
			PlayerPrefs.SetString("userId", (string)user["userId"]);
		}

		Scenes.Register(server);
		Host.LoadScene("boot");
		bool up = Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Title>() != null && !StartScreen.Instance.IsClose(), frames);
		Console.WriteLine("[host] screen " + Screen.width + "x" + Screen.height);
		Console.WriteLine(up ? "[host] title scene is up" : "[host] the title scene did not come up");
		if (up) {
			Console.WriteLine("[host] tap on the title");
			UnityEngine.Object.FindObjectOfType<Title>().OnTouchStart();
			// What the player sees while the title works: the login reply, then the download progress.
			bool loggedIn = false;
			string progress = null;
			Host.RunUntil(() => {
				if (!loggedIn && !string.IsNullOrEmpty(GameData.Instance.token)) {
					loggedIn = true;
					userInfo info = GameData.Instance._userInfo;
					Console.WriteLine("[host] logged in as " + GameData.Instance._userData.playerName + ": token " + GameData.Instance.token
						+ ", userCharacterList " + info.userCharacterList.Count + ", userCostumeList " + info.userCostumeList.Count
						+ ", userStageQuestList " + info.userStageQuestList.Count + ", mstQuestList " + MasterData.Instance.mstQuestList.Count);
				}
				DownLoadBundleManager download = UnityEngine.Object.FindObjectOfType<DownLoadBundleManager>();
				Text text = download == null ? null : (Text)Kit.Get(download, "textDownloadProgress");
				if (text != null && text.text != "" && text.text != progress) {
					progress = text.text;
					Console.WriteLine("[host] " + progress);
				}
				return Host.loadedScene != "title";
			}, frames);
			Console.WriteLine("[host] scene now: " + Host.loadedScene);
		}
		if (local != null) local.Stop();
		return up ? 0 : 1;
	}

	static System.Text.Json.Nodes.JsonObject First(GameServer.Server server)
	{
		lock (server.Sync) {
			foreach (System.Text.Json.Nodes.JsonObject user in server.Users.Values) return user;
		}
		return null;
	}
}

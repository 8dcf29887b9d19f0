// Issue 3: the server session (J2) and the title's login (J3 up to the download).
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	// J3: a tap on the title by a player whose device holds the keys logs in through the request
	// queue; the reply fills GameData and the master data, and the title goes on to the download.
	[Fact]
	public void TapOnTheTitleLogsInAndStartsTheDownload()
	{
		Device();
		Title title = Boot();
		title.OnTouchStart();
		Assert.True(Host.RunUntil(() => title.isDownLoad));

		var login = server.Requests.Single(r => r.name == "login");
		Assert.True(login.secure);
		JsonObject request = login.request;
		Assert.Equal("100000001", request.S("userId"));
		Assert.Equal("main-device-key-0001", request.S("deviceKey"));
		Assert.Equal("", request.S("token"));
		JsonObject user = User("100000001");
		Assert.Equal(user.S("token"), GameData.Instance.token);
		Assert.True(Client.Instance.isLogin());
		Assert.Equal("メインユーザー", GameData.Instance._userData.playerName);
		Assert.Equal(user.A("userCostumeList").Count, GameData.Instance._userInfo.userCostumeList.Count);
		Assert.Equal(1, GameData.Instance._userInfo.userStageQuestList.FindById(1).clearCnt);
		Assert.NotNull(MasterData.Instance.mstQuestList.FindByQuestId(3));
		Assert.False(title.pageTouchStart.activeSelf);
	}

	// A refused login shows the API error with OK only and puts the title back to waiting for a tap;
	// the next tap logs in.
	[Fact]
	public void RefusedLoginShowsTheErrorAndATapRetries()
	{
		Device();
		lock (server.Sync) User("100000001")["deviceKey"] = "key-of-another-install";
		Title title = Boot();
		title.OnTouchStart();
		Assert.True(Host.RunUntil(() => Find<DialogNetError>() != null));
		DialogNetError dialog = Find<DialogNetError>();
		Assert.Contains("ユーザー情報が正しくありません", dialog.text.text);
		Assert.Contains("resultCode=301", dialog.text.text);
		Assert.True(dialog.buttonOK.gameObject.activeSelf);
		Assert.False(dialog.buttonRetry.gameObject.activeSelf);
		Host.RunFrames(1);
		Assert.True(title.pageTouchStart.activeSelf);
		Assert.True(string.IsNullOrEmpty(GameData.Instance.token));

		lock (server.Sync) User("100000001")["deviceKey"] = "main-device-key-0001";
		dialog.OnOK();
		Host.RunFrames(1);
		Assert.Null(Find<DialogNetError>());
		Assert.Equal("title", Host.loadedScene);
		title.OnTouchStart();
		Assert.True(Host.RunUntil(() => title.isDownLoad));
		Assert.Equal(2, server.Requests.Count(r => r.name == "login"));
		Assert.Equal(User("100000001").S("token"), GameData.Instance.token);
	}

	// Result code 302 (the account was moved to another device) wipes the keys from the device, so
	// the next tap treats the player as new.
	[Fact]
	public void LoginOfAMovedAccountClearsTheDevice()
	{
		Device();
		lock (server.Sync) {
			JsonObject user = User("100000001");
			user.A("oldDeviceKeys").Add("main-device-key-0001");
			user["deviceKey"] = "key-after-the-transfer";
		}
		Title title = Boot();
		title.OnTouchStart();
		Assert.True(Host.RunUntil(() => Find<DialogNetError>() != null));
		Assert.Contains("resultCode=302", Find<DialogNetError>().text.text);
		Assert.Equal("", PlayerPrefs.GetString("deviceKey", null));
		Assert.Equal("", PlayerPrefs.GetString("userId", null));

		Find<DialogNetError>().OnOK();
		Host.RunFrames(1);
		title.OnTouchStart();
		Host.RunFrames(1);
		Assert.NotNull(Find<AgreementConf>());
		Assert.Equal(1, server.Requests.Count(r => r.name == "login"));
	}

	// J2: after 30 s logged in with no request, timeProc is sent, whose reply updates GameData; not
	// logged in, nothing is sent. (The missing manifest holds the title on its download dialog.)
	[Fact]
	public void KeepAliveAfterThirtySecondsIdleWhileLoggedIn()
	{
		server.manifestMissing = true;
		Device();
		Title title = Boot();
		Host.RunFrames(1600);
		Assert.Empty(server.Requests);

		// The 30 s count from the last request, the login, but only while logged in: from its reply on.
		title.OnTouchStart();
		Assert.True(Host.RunUntil(() => Client.Instance.isLogin()));
		float loggedIn = Time.realtimeSinceStartup;
		lock (server.Sync) server.Data["config"]["isDispNotice"] = true;
		Assert.True(Host.RunUntil(() => server.Requests.Any(r => r.name == "timeProc"), 2000));
		Assert.InRange(Time.realtimeSinceStartup - loggedIn, 29.9f, 30.5f);
		Assert.Equal(GameData.Instance.token, server.Requests.Last().request.S("token"));
		Assert.True(Host.RunUntil(() => GameData.Instance.isDispNotice));
		Assert.Equal(1, server.Requests.Count(r => r.name == "timeProc"));
	}
}

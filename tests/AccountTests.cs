using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5: new user (J4), takeover (J5), options volumes (J13) and the account screens (J14).
public class AccountTests : GameTest
{
	// The title up with a logged-in session (the seeded user), the popup layer its own.
	MenuPopup LoggedIn(string userId = "100000001")
	{
		Device(userId);
		Boot();
		Client.Instance.Login(null);
		Assert.True(Host.RunUntil(() => Client.Instance.isLogin() && GameData.Instance._userData.playerName != null));
		return MenuPopup.Instance;
	}

	// The popup on top of the stack, by the prefab's name.
	static bool Shows(string prefab)
	{
		return MenuPopup.Instance.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf && t.name.StartsWith(prefab));
	}

	static string Error()
	{
		DialogNetError dialog = Find<DialogNetError>();
		return dialog == null ? null : dialog.text.text;
	}

	JsonObject LastRequest(string name)
	{
		lock (server.Sync) return server.Requests.Last(r => r.name == name).request;
	}

	// J4: a fresh device: title tap -> agreement -> intro -> device key, user, login, download -> skip ->
	// name entry (an empty name refused) -> confirm sends changeName -> the run start for quest 1.
	[Fact]
	public void FreshUserGoesFromTitleThroughIntroToTheFirstRun()
	{
		Title title = Boot();
		title.OnTouchStart();
		Host.Frame();
		Find<AgreementConf>().OnOK();
		Assert.True(Host.RunUntil(() => Host.loadedScene == "intro"));
		Intro intro = Find<Intro>();
		Button skip = (Button)Kit.Get(intro, "btnSkip");
		Assert.True(Host.RunUntil(() => skip.gameObject.activeSelf));
		string userId = GameData.Instance.userId;
		Assert.Equal(userId, PlayerPrefs.GetString("userId", null));
		Assert.Equal((string)User(userId)["deviceKey"], PlayerPrefs.GetString("deviceKey", null));

		intro.OnSkip();
		Host.Frame();
		PlayerNameInput input = Find<PlayerNameInput>();
		input.inputName.text = "";
		input.OnOK();
		Assert.Null(Find<PlayerNameInputConf>());
		input.inputName.text = "ミナト";
		input.OnOK();
		Host.Frame();
		PlayerNameInputConf conf = Find<PlayerNameInputConf>();
		Assert.Equal("ミナト", conf.textPlayerName.text);
		conf.OnOK();

		Assert.True(Host.RunUntil(() => { lock (server.Sync) return server.Requests.Any(r => r.name == "beginRunGame"); }));
		Assert.Equal("ミナト", (string)User(userId)["userData"]["playerName"]);
		Assert.Equal("ミナト", GameData.Instance._userData.playerName);
		Assert.Equal(1, (int)LastRequest("beginRunGame")["questId"]);
		Assert.Equal(1, GameData.Instance.selectedQuest.questId);
		Assert.Null(Find<PlayerNameInput>());
	}

	// J14: each confirm screen, opened by its MenuPopup Show* method, sends its message and shows the
	// complete popup; the options' player page shows the registered address, and the next login sees
	// every change.
	[Fact]
	public void AccountScreensSendTheirMessagesAndShowTheResult()
	{
		MenuPopup popup = LoggedIn();
		MenuPopup.ShowOption();
		Host.Frame();
		MenuOptionPlayer player = Find<MenuOptionPlayer>();
		Assert.Equal("未登録", player.textMailAddress.text);

		MenuPopup.ShowAccountChangeNameConfirm("新しい名前");
		Host.Frame();
		Find<AccountChangeNameConf>().OnOK();
		Assert.True(Host.RunUntil(() => Shows("AccountChangeNameComplete")));
		Assert.Equal("新しい名前", (string)LastRequest("changeName")["playerName"]);

		MenuPopup.ShowAccountRegistrationConfirm("player@example.com", "pass1234", 2, "さくら");
		Host.Frame();
		Assert.Equal("player@example.com", Find<AccountRegistrationConfirm>().textMailAddress.text);
		Find<AccountRegistrationConfirm>().OnOK();
		Assert.True(Host.RunUntil(() => Shows("AccountRegistrationComplete")));
		Assert.Equal(2, (int)LastRequest("registerAccount")["questionId"]);

		MenuPopup.ShowAccountChangePasswordConfirm("player@example.com", "pass1234", "word5678");
		Host.Frame();
		Find<AccountChangePasswordConf>().OnOK();
		Assert.True(Host.RunUntil(() => Shows("AccountChangePasswordComplete")));
		Assert.Null(Error());

		// Back on the options page, which polls the address the replies carried.
		popup.CloseAll();
		MenuPopup.ShowOption();
		Host.RunFrames(2);
		Assert.Equal("player@example.com", Find<MenuOptionPlayer>().textMailAddress.text);
		Assert.True(Find<MenuOptionPlayer>().buttonChangePassword.activeSelf);

		GameData.Instance._userData.playerName = null;
		Client.Instance.Login(null);
		Assert.True(Host.RunUntil(() => GameData.Instance._userData.playerName != null));
		Assert.Equal("新しい名前", GameData.Instance._userData.playerName);
		Assert.Equal("word5678", (string)User("100000001")["account"]["password"]);
	}

	// J14: a password change with the wrong current password is refused: the error dialog shows the
	// server's message, no complete popup, the password stays.
	[Fact]
	public void WrongCurrentPasswordIsRefused()
	{
		LoggedIn();
		lock (server.Sync) User("100000001")["account"] = new JsonObject { ["mailAddress"] = "player@example.com", ["password"] = "pass1234", ["questionId"] = 1, ["answer"] = "ポチ" };
		MenuPopup.ShowAccountChangePasswordConfirm("player@example.com", "wrong", "word5678");
		Host.Frame();
		Find<AccountChangePasswordConf>().OnOK();
		Assert.True(Host.RunUntil(() => Error() != null));
		Assert.Contains("現在のパスワードが違います", Error());
		Assert.False(Shows("AccountChangePasswordComplete"));
		Assert.Equal("pass1234", (string)User("100000001")["account"]["password"]);
	}

	// J5: the takeover screen (not in the code) calls Client.TransferGameData as this: the reply names the
	// account; with its keys this device logs in as that user, and the old device gets 302.
	[Fact]
	public void TakeoverMovesTheAccountToThisDevice()
	{
		string oldKey;
		lock (server.Sync) {
			User("100000002")["account"] = new JsonObject { ["mailAddress"] = "second@example.com", ["password"] = "pass1234", ["questionId"] = 1, ["answer"] = "ポチ" };
			oldKey = (string)User("100000002")["deviceKey"];
		}
		Boot();
		zenlara.protocol.transferGameData reply = null;
		Client.Instance.TransferGameData("Test Device", "second@example.com", "pass1234", (result, protocol) => {
			Assert.Equal(Client.RESULTTYPE.SUCCESS, result);
			reply = (zenlara.protocol.transferGameData)protocol;
		});
		Assert.True(Host.RunUntil(() => reply != null));
		Assert.Equal("100000002", reply.userId);

		GameData.Instance.userId = reply.userId;
		GameData.Instance.deviceKey = reply.joResult.GetField("deviceKey").str;
		bool? ok = null;
		Client.Instance.Login((result, protocol) => ok = result == Client.RESULTTYPE.SUCCESS);
		Assert.True(Host.RunUntil(() => ok != null));
		Assert.True(ok);
		Assert.Equal((string)User("100000002")["userData"]["playerName"], GameData.Instance._userData.playerName);

		JsonObject old = new JsonObject { ["userId"] = "100000002", ["deviceKey"] = oldKey };
		Assert.Equal(302, (int)server.Dispatch("login", old)["resultCode"]);
	}

	// J13: the sliders set the configuration and the AudioManager volumes; only closing saves them.
	[Fact]
	public void OptionSlidersSetTheVolumesAndCloseSavesThem()
	{
		Boot();
		MenuPopup.ShowOption();
		Host.Frame();
		MenuOption option = Find<MenuOption>();
		Slider bgm = (Slider)Kit.Get(option, "bgmVolumeSlider");
		Slider se = (Slider)Kit.Get(option, "seVolumeSlider");
		Slider voice = (Slider)Kit.Get(option, "voiceVolumeSlider");
		Assert.Equal(0.5f, bgm.value);
		bgm.value = 0.2f; option.OnBGMVolumeChanged();
		se.value = 0.7f; option.OnSEVolumeChanged();
		voice.value = 0.9f; option.OnVoiceVolumeChanged();
		Assert.Equal(0.2f, AudioManager.Instance.BGMVolume);
		Assert.Equal(0.7f, AudioManager.Instance.SEVolume);
		Assert.Equal(0.9f, AudioManager.Instance.VoiceVolume);
		Assert.Equal(0, PlayerPrefs.GetInt("bgm_volume", 0));
		option.OnClose();
		Assert.Null(Find<MenuOption>());
		Assert.Equal(20, PlayerPrefs.GetInt("bgm_volume", 0));
		Assert.Equal(70, PlayerPrefs.GetInt("se_volume", 0));
		Assert.Equal(90, PlayerPrefs.GetInt("voice_volume", 0));

		// A restart on the same device starts with the saved volumes, the title's music included.
		Restart();
		Boot();
		AudioManager audio = AudioManager.Instance;
		Assert.Equal(new[] { 0.2f, 0.7f, 0.9f }, new[] { audio.BGMVolume, audio.SEVolume, audio.VoiceVolume });
		Assert.Equal(0.16f, audio.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "rq_bgm_main_loop").volume, 3);
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5: new user (J4), takeover (J5), options volumes (J13) and the account screens (J14).
public class AccountTests : GameTest
{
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
		Assert.Equal(1, (int)Request("beginRunGame")["questId"]);
		Assert.Equal(1, GameData.Instance.selectedQuest.questId);
		Assert.Null(Find<PlayerNameInput>());
	}

	// A registered account as the server keeps it.
	static JsonObject Account(string mailAddress)
	{
		return new JsonObject { ["mailAddress"] = mailAddress, ["password"] = "pass1234", ["questionId"] = 1, ["answer"] = "ポチ" };
	}

	// The options' player page, opened from the menu popup as a player does (any popups over it closed).
	static MenuOptionPlayer PlayerPage()
	{
		MenuPopup.Instance.CloseAll();
		MenuPopup.Instance.ShowMenu();
		Host.Frame();
		Find<MenuMenu>().OnOption();
		Host.RunFrames(2);
		return Find<MenuOptionPlayer>();
	}

	// The password change from the page: the current password as given, the new one "word5678", OK on
	// the screen and on its confirmation.
	static void ChangePassword(MenuOptionPlayer page, string oldPassword)
	{
		page.OnChangePassword();
		Host.Frame();
		AccountChangePassword screen = Find<AccountChangePassword>();
		screen.inputOldPassword.text = oldPassword;
		screen.inputNewPassword.text = "word5678";
		screen.OnOK();
		Host.Frame();
		Find<AccountChangePasswordConf>().OnOK();
	}

	// The takeover screen opened by a button (the title's or the player page's), filled in and OK pressed.
	static void Takeover(Action open, string mailAddress, string password)
	{
		open();
		Host.Frame();
		AcountTakeover screen = Find<AcountTakeover>();
		screen.inputMailAddress.text = mailAddress;
		screen.inputPassword.text = password;
		screen.OnOK();
	}

	// J14: from the options' player page each button opens its screen; its OK opens the confirmation,
	// whose OK sends the message. The page then shows the registered address, and the server holds the
	// new name, address, question and password.
	[Fact]
	public void PlayerPageScreensChangeTheAccount()
	{
		Menu();
		MenuOptionPlayer page = PlayerPage();
		Assert.Equal("未登録", page.textMailAddress.text);

		page.OnShowPlayerId();
		Host.Frame();
		AccountIDConfirm id = Find<AccountIDConfirm>();
		Assert.Equal("100 000 001", Kit.Get(id.textUserId, "m_Text"));
		id.OnClose();
		Assert.Null(Find<AccountIDConfirm>());

		page.OnChangePlayerName();
		Host.Frame();
		Find<AccountChangeName>().inputName.text = "新しい名前";
		Find<AccountChangeName>().OnOK();
		Host.Frame();
		Find<AccountChangeNameConf>().OnOK();
		Until(() => Shows("AccountChangeNameComplete"));

		page = PlayerPage();
		page.OnRegisterAccount();
		Host.Frame();
		AccountRegistration registration = Find<AccountRegistration>();
		Assert.Equal("生まれた町の名前は？", registration.dropdownQuestion.options[1].text);
		registration.inputMailAddress.text = "player@example.com";
		registration.inputPassword.text = "pass1234";
		registration.dropdownQuestion.value = 1;
		registration.inputAnswer.text = "さくら";
		registration.OnOK();
		Host.Frame();
		Find<AccountRegistrationConfirm>().OnOK();
		Until(() => Shows("AccountRegistrationComplete"));

		page = PlayerPage();
		Assert.Equal("player@example.com", page.textMailAddress.text);
		ChangePassword(page, "pass1234");
		Until(() => Shows("AccountChangePasswordComplete"));
		Assert.Null(Error());

		Assert.Equal("新しい名前", (string)UserData()["playerName"]);
		Assert.Equal("新しい名前", GameData.Instance._userData.playerName);
		JsonObject account = (JsonObject)User("100000001")["account"];
		Assert.Equal("player@example.com", (string)account["mailAddress"]);
		Assert.Equal(2, (int)account["questionId"]);
		Assert.Equal("さくら", (string)account["answer"]);
		Assert.Equal("word5678", (string)account["password"]);
	}

	// J14, J5: a wrong password is refused by the server with its dialog: the password change keeps the
	// old password (the dialog's OK leads to the title), and the takeover from the title keeps this
	// device's account.
	[Fact]
	public void WrongPasswordIsRefused()
	{
		Prepare(u => u["account"] = Account("player@example.com"));
		Prepare(u => u["account"] = Account("second@example.com"), "100000002");
		Menu();
		ChangePassword(PlayerPage(), "wrong");
		Until(() => Error() != null);
		Assert.Contains("現在のパスワードが違います", Error());
		Assert.False(Shows("AccountChangePasswordComplete"));
		Assert.Equal("pass1234", (string)User("100000001")["account"]["password"]);

		Find<DialogNetError>().OnOK();
		Until(() => Find<Title>() != null && !StartScreen.Instance.IsClose());
		Takeover(Find<Title>().OnAccountTakeover, "second@example.com", "pass1234x");
		Until(() => Error() != null);
		Assert.Contains("メールアドレスまたはパスワードが違います", Error());
		Assert.Equal("100000001", PlayerPrefs.GetString("userId", null));
		Assert.Equal("second-device-key-0002", (string)User("100000002")["deviceKey"]);
	}

	// J5: on a second device (no keys) the title's takeover screen gets a device key, then moves the
	// registered account to it; the title's tap logs in as that account, and the first device is refused.
	// From the menu's options a takeover goes back to the title, whose tap logs in as the moved account.
	[Fact]
	public void TakeoverFromTheTitleOfASecondDeviceThenFromItsOptions()
	{
		Prepare(u => u["account"] = Account("second@example.com"), "100000002");
		string oldKey = (string)User("100000002")["deviceKey"];
		Title title = Boot();
		Takeover(title.OnAccountTakeover, "second@example.com", "pass1234");
		Until(() => Find<AcountTakeover>() == null);
		Assert.Equal("100000002", PlayerPrefs.GetString("userId", null));
		Assert.Equal((string)User("100000002")["deviceKey"], PlayerPrefs.GetString("deviceKey", null));

		title.OnTouchStart();
		Until(() => Client.Instance.isLogin());
		Assert.Equal("100000002", (string)Request("login")["userId"]);
		Assert.Equal((string)User("100000002")["token"], GameData.Instance.token);

		Prepare(u => u["account"] = Account("player@example.com"));
		Until(() => Find<MenuSceneController>() != null && !StartScreen.Instance.IsClose());
		Takeover(PlayerPage().OnAccountTakeover, "player@example.com", "pass1234");
		Until(() => Find<Title>() != null && !StartScreen.Instance.IsClose());
		Find<Title>().OnTouchStart();
		Until(() => GameData.Instance.token == (string)User("100000001")["token"]);
		Assert.Equal("100000001", (string)Request("login")["userId"]);
		Until(() => Find<MenuSceneController>() != null && !StartScreen.Instance.IsClose());
		Assert.Equal((string)UserData()["playerName"], GameData.Instance._userData.playerName);

		// The first device, which still holds the old key.
		Restart(Path.Combine(Path.GetDirectoryName(Host.prefsPath), "first-device.json"));
		PlayerPrefs.SetString("deviceKey", oldKey);
		PlayerPrefs.SetString("userId", "100000002");
		Boot().OnTouchStart();
		Until(() => Error() != null);
		Assert.Contains("他の端末でデータ引き継ぎが行われました", Error());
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

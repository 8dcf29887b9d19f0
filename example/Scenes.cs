// The host's scene builders: each makes the objects its scene file would hold, with the serialized
// fields set, and registers under the scene's name. Engine scenes themselves are not written.
using UnityEngine;

public static partial class Scenes
{
	// Where the game's server is: "host:port" of this machine (never the address written in the code).
	public static string server;

	public static void Register(string serverAddress)
	{
		server = serverAddress;
		Host.RegisterScene("boot", BuildBoot);
		Host.RegisterScene("title", BuildTitle);
		Host.RegisterScene("intro", BuildIntro);
		Host.RegisterScene("menu", BuildMenu);
		Host.RegisterScene("game", BuildGame);
		Host.RegisterScene("event", BuildEvent);
		Host.RegisterScene("debug", BuildDebug);
	}

	// Boot scene: `start` and the objects that live through every scene.
	static void BuildBoot()
	{
		Kit.BeginScene();
		Main main = Kit.Make<Main>("Main");
		Client client = main.gameObject.AddComponent<Client>();
		client.serverURL = server + "/syvolia";
		Kit.Make<Indicator>("Indicator", main.transform);
		// The character model table (kept with Main) and the models it names, for the menu and the run.
		ChrCustom_Table_Holder models = Kit.Make<ChrCustom_Table_Holder>("ChrCustom_Table_Holder", main.transform);
		models.table = GameScene.ModelTable();
		GameScene.RegisterModelAssets();
		// The local sounds the scene holds (blank clips, named as sound.json names them), for the title
		// before any download.
		AudioManager audio = Kit.Make<AudioManager>("AudioManager");
		audio.buttonSE = new AudioClipInfo { audioClipName = "rq_se_001", audioClip = Resources.Load<AudioClip>("se/rq_se_001") };
		audio.CancelSE = new AudioClipInfo { audioClipName = "rq_se_002", audioClip = Resources.Load<AudioClip>("se/rq_se_002") };
		audio.bgmList.Add(new AudioBgmInfo { bgmName = "rq_bgm_main", bundleName = "sound", volume = 0.8f,
			introClipName = "rq_bgm_main_intro", introClip = Resources.Load<AudioClip>("bgm/rq_bgm_main_intro"),
			loopClipName = "rq_bgm_main_loop", loopClip = Resources.Load<AudioClip>("bgm/rq_bgm_main_loop") });
		Kit.Make<AssetDataBank>("AssetDataBank");
		StartScreen curtain = Kit.Make<StartScreen>("StartScreen");
		Animator curtainAnimator = curtain.content.AddComponent<Animator>();
		curtainAnimator.runtimeAnimatorController = Curtain();
		// The curtain also closes over a paused run (retire), so it runs on unscaled time.
		curtainAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
		Kit.Make<start>("start");
	}

	// The curtain's animator controller: closed (idle), opening, open (stay), closing.
	static RuntimeAnimatorController Curtain()
	{
		return new RuntimeAnimatorController()
			.State("Base Layer.start_idle")
			.State("Base Layer.start_open", null, 0.5f, "Base Layer.start_stay")
			.State("Base Layer.start_stay")
			.State("Base Layer.start_close", null, 0.5f, "Base Layer.start_idle")
			.On("trgOpen", "Base Layer.start_open")
			.On("trgClose", "Base Layer.start_close")
			.On("bStayOpen", "Base Layer.start_stay", null, true)
			.On("bStayClose", "Base Layer.start_idle", null, true);
	}

	static void BuildTitle()
	{
		Kit.BeginScene();
		Popup();
		Title title = Kit.Make<Title>("Title");
		Kit.Set(title, "bgm", "rq_bgm_main");
	}

	// The popup layer each scene holds, with the prefab of every popup it can open.
	public static MenuPopup Popup()
	{
		MenuPopup popup = Kit.Share(Kit.Make<MenuPopup>("MenuPopup"));
		popup.prefabMenu = Kit.Prefab(typeof(MenuMenu));
		popup.prefabShopMagicCrystal = Kit.Prefab(typeof(ShopMagicCrystal));
		popup.prefabShopCrystal = Kit.Prefab(typeof(ShopCrystal));
		popup.prefabRecoverActionPoint = Kit.Prefab(typeof(RecoverActionPoint));
		popup.prefabLoginBonus = Kit.Prefab(typeof(LoginBonus));
		popup.prefabPresentBox = Kit.Prefab(typeof(PresentBox));
		popup.prefabMission = Kit.Prefab(typeof(Mission));
		popup.prefabInGameQuest = Kit.Prefab(typeof(InGameQuest));
		popup.prefabPlayerNameInput = Kit.Prefab(typeof(PlayerNameInput));
		popup.prefabPlayerNameInputConf = Kit.Prefab(typeof(PlayerNameInputConf));
		popup.prefabAgreementConf = Kit.Prefab(typeof(AgreementConf));
		popup.prefabOption = Kit.Prefab(typeof(MenuOption));
		// The options' player page is the account page.
		GameObject pagePlayer = popup.prefabOption.GetComponent<MenuOption>().pagePlayer;
		if (pagePlayer.GetComponent<MenuOptionPlayer>() == null) Kit.Fill(pagePlayer.AddComponent<MenuOptionPlayer>(), 0);
		popup.prefabAccountChangeNameConfirm = Kit.Prefab(typeof(AccountChangeNameConf));
		popup.prefabAccountChangePasswordConf = Kit.Prefab(typeof(AccountChangePasswordConf));
		popup.prefabAccountRegistrationConfirm = Kit.Prefab(typeof(AccountRegistrationConfirm));
		popup.prefabAccountChangeName = Kit.Prefab(typeof(AccountChangeName));
		popup.prefabAccountIDConfirm = Kit.Prefab(typeof(AccountIDConfirm));
		popup.prefabAccountRegistration = Kit.Prefab(typeof(AccountRegistration));
		popup.prefabAccountChangePassword = Kit.Prefab(typeof(AccountChangePassword));
		popup.prefabAcountTakeover = Kit.Prefab(typeof(AcountTakeover));
		popup.prefabCharacterSelect = Kit.Prefab(typeof(CharacterSelect));
		popup.prefabCharacterUnlock = Kit.Prefab(typeof(CharacterUnlock));
		// Screens whose prefab holds no class of the game's own: plain panels.
		popup.prefabAccountChangeNameComplete = Kit.Prefab("AccountChangeNameComplete");
		popup.prefabAccountChangePasswordComplete = Kit.Prefab("AccountChangePasswordComplete");
		popup.prefabAccountRegistrationComplete = Kit.Prefab("AccountRegistrationComplete");
		return popup;
	}
}

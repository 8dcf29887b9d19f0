using UnityEngine;

/// <summary>
/// Application root on the boot scene's persistent object: app version, screen setup, scene
/// changes and the start of a run.
/// </summary>
public class Main : MonoBehaviour
{
	public enum SCENE
	{
		BOOT,
		SPLASH,
		TITLE,
		INTRO,
		MENU,
		GAME
	}

	// 現在のシーン (start does not set it, so the boot scene counts as BOOT).
	public static SCENE currentScene = SCENE.BOOT;

	// アプリのバージョン (empty means Application.version).
	public string version;

	private static Main _instance = null;
	public static Main Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// 既にインスタンスが作成済みなら、自身を削除
		if (_instance != null)
		{
			DestroyImmediate(transform.gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		if (string.IsNullOrEmpty(version))
		{
			version = Application.version;
		}
	}

	void Start()
	{
		// 保存された音量
		zenlara.Configuration config = zenlara.Configuration.Instance;
		AudioManager.Instance.SetBGMVolume(config.bgm_volume);
		AudioManager.Instance.SetSEVolume(config.se_volume);
		AudioManager.Instance.SetVoiceVolume(config.voice_volume);
	}

	/// <summary>
	/// Portrait screen of 720x1280.
	/// </summary>
	public void SetupScreenSize()
	{
		Screen.SetResolution(720, 1280, true);
	}

	public static void LoadScene(SCENE scene)
	{
		currentScene = scene;
		Application.LoadLevel(SceneName(scene));
	}

	public static void LoadSceneAsync(SCENE scene)
	{
		currentScene = scene;
		Application.LoadLevel(SceneName(scene));
	}

	// シーン名は enum 名の小文字 ("title", "menu", ...)
	private static string SceneName(SCENE scene)
	{
		return scene.ToString().ToLower();
	}

	public bool IsTutrial()
	{
		return GameData.Instance.isTutorial;
	}

	/// <summary>
	/// Selects the quest, then starts the run as BeginRungame(bool) does.
	/// </summary>
	public bool BeginRungame(int questId, bool isTutorial)
	{
		GameData gameData = GameData.Instance;
		gameData.selectedQuestId = questId;
		gameData.selectedQuest = null;
		return BeginRungame(isTutorial);
	}

	/// <summary>
	/// Sends beginRunGame for the selected quest, character, boosters and partner; on success the
	/// run's data goes into GameData and the game scene loads. Returns whether the request went out.
	/// </summary>
	public bool BeginRungame(bool isTutorial)
	{
		GameData gameData = GameData.Instance;
		if (gameData.selectedQuest == null)
		{
			gameData.selectedQuest = MasterData.Instance.mstQuestList.FindByQuestId(gameData.selectedQuestId);
		}
		mstQuest quest = gameData.selectedQuest;
		if (quest == null)
		{
			return false;
		}
		gameData.selectedQuestId = quest.questId;

		long characterSno = gameData.selectedCharactorSno;
		if (characterSno == 0 && gameData.selectedCharactor != null)
		{
			characterSno = gameData.selectedCharactor.characterSerialNo;
		}

		// ブースターは '|' 区切り
		string boosterItemIds = string.Empty;
		if (gameData.selectedBoosterItemList != null)
		{
			boosterItemIds = string.Join("|", gameData.selectedBoosterItemList);
		}

		bool sent = Client.Instance.BeginRunGame(false, quest.questId, characterSno, boosterItemIds, gameData.selectedPartner,
			delegate(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
			{
				Indicator.Hide();
				zenlara.protocol.beginRunGame res = protocol as zenlara.protocol.beginRunGame;
				if (result == Client.RESULTTYPE.SUCCESS && res != null)
				{
					gameData.gameTransactionId = res.gameTransactionId;
					gameData.rewardAnimalTouchList = res.rewardAnimalTouchList;
					gameData.rewardAnimalCatchList = res.rewardAnimalCatchList;
					gameData.rewardHitBossList = res.rewardHitBossList;
					gameData.rewardWinBossList = res.rewardWinBossList;
					gameData.rewardWinMonsterList = res.rewardWinMonsterList;
					if (res.boosterItemIdList != null)
					{
						gameData.selectedBoosterItemList = res.boosterItemIdList;
					}
					gameData.isTutorial = isTutorial;
					StartScreen.CloseAndLoad(SCENE.GAME);
				}
				else
				{
					MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
				}
			});
		if (sent)
		{
			Indicator.Show(false);
		}
		return sent;
	}
}

/*
 * Menu scene state machine over SCENE. Start activates the popup and header, begins audio loading
 * and enters INIT. When needLogin is set, Start also requests login and switches to LOGIN. Update
 * moves LOGIN to INIT once the client is logged in, and INIT to HOME once audio loading finishes.
 * SetScene shows each screen and 3D set for the new scene. Map and quest selection write the
 * player's choices into GameData.
 */
using UnityEngine;

public class MenuSceneController : MonoBehaviour {


	public Camera MainCamera = null;
    public PlayerInMenu Charactor;
    public MenuStageSelect menuStageSelect;
    public MenuAuction scene_auction;
    public MenuCharacter scene_charactor;
    public MenuCostume scene_costume;
    public MenuFriend scene_friend;
    public MenuGacha scene_Gacha;
    public MenuGameSelect scene_select_game;
    public GameObject scene_select_area;

	public AudioClipInfo bgm;

	public enum SCENE : int
	{
		NONE = 0,	// 空
		INIT,		// 初期化中
		LOGIN,		// ログイン中
		HOME,		// ホーム
		CHARACTOR,	// キャラ
		AUCTION,	// オークション
		GACHA,		// ガチャ
		FRIEND,		// フレンド選択
		COSTUME,	// アイテム
        SELECT_AREA,    // エリア選択
        SELECT_ITEM,    // アイテム選択
        SELECT_FRIEND,  // フレンド選択
	}
	/// <summary>
	/// Changed only by Start and SetScene.
	/// </summary>
	public SCENE activeScene{ get; private set;}

    // カメラ挿入ノード
    public MenuScene3D objectsMap;
    public MenuScene3D objectsAuction;
    public MenuScene3D objectsCharactor;
    public MenuScene3D objectsShop;

    // Popupノード
    public MenuPopup menupopup;

    public MenuHeader menuheader;

    /// <summary>
    /// Set in Start and cleared once BeginRungame returns true, so later OnPlay calls do nothing.
    /// </summary>
    private bool enablePlay;

    static private MenuSceneController _instance;
    static public MenuSceneController Instance
    {
        get
        {
            return _instance;
        }
    }

	public bool needLogin = false;

	// Use this for initialization
	void Awake()
	{
        // A later instance overwrites _instance, unlike MenuPopup's first-wins rule.
        _instance = this;
	}

    // Use this for initialization
    void Start () {

        // Starting at NONE makes SetScene(INIT) see a change and run its setup.
        activeScene = SCENE.NONE;
        MenuPopup popup = menupopup;
        popup.gameObject.SetActive(true);

        MenuHeader header = menuheader;
        header.gameObject.SetActive(true);

        AudioManager.Instance.LoadData();

        Indicator.Hide();

		// プリロード
		AudioManager.Instance.LoadData();
		
		SetScene(SCENE.INIT);

        if (needLogin)
        {
            // Login is requested only when not already logged in. Either way the scene goes to
            // LOGIN, and if already logged in the next Update returns it to INIT.
            if (Client.Instance != null && !Client.Instance.isLogin())
            {
                Client.Instance.Login(OnResultLogin);
            }

            SetScene(SCENE.LOGIN);
        }

        // プレイ可能
        enablePlay = true;

        Time.timeScale = 1.0f;
	}

    void Update()
    {
        // Typical login flow: NONE, then INIT, then LOGIN, then INIT again, then HOME once audio
        // has loaded.
        switch (activeScene)
        {
            case SCENE.LOGIN:
                if (Client.Instance != null && Client.Instance.isLogin())
                {
                    SetScene(SCENE.INIT);
                }
                break;
            case SCENE.INIT:
                // HOME is entered only after the audio preload completes, then the character,
                // start screen and BGM are set up.
                if (AudioManager.Instance.isLoadFinished())
                {
                    SetScene(SCENE.HOME);
                    Charactor.SetCurrentCharactor();
                    StartScreen.Open(false);
                    AudioManager.Instance.PlayBGM(bgm.audioClipName);
                }
                break;
        }
    }

    void OnResultLogin(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
    {
        switch (result)
        {
            // Success needs no action here, because Update detects the login. A failure shows an
            // error dialog and the scene stays in LOGIN.
            case Client.RESULTTYPE.SUCCESS:
                break;
            default:
                // エラーダイアログ
                MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
                break;
        }
    }

    public void SetScene(SCENE next)
    {
        // Setting the current scene again does nothing.
        if (activeScene != next)
        {
            AudioManager.Instance.PlayBGM(bgm.audioClipName);

            // The flag reset runs when leaving CHARACTOR, so it must be checked before activeScene
            // is overwritten.
            if (activeScene == SCENE.CHARACTOR)
            {
                if (Client.Instance != null) {
                    // キャラクター画面　所持　フラグ
                    Client.Instance.ResetNewFlg("1", null);
                }
            }

            activeScene = next;

            // Each screen is shown only for its own scene. NONE, INIT, LOGIN, SELECT_AREA and
            // SELECT_FRIEND show none of these screens.
            menuStageSelect.Show(activeScene == SCENE.HOME);
            scene_charactor.Show(activeScene == SCENE.CHARACTOR);
            scene_auction.Show(activeScene == SCENE.AUCTION);
            scene_friend.Show(activeScene == SCENE.FRIEND);
            scene_Gacha.Show (activeScene == SCENE.GACHA);
            scene_costume.Show (activeScene == SCENE.COSTUME);
            scene_select_game.Show (activeScene == SCENE.SELECT_ITEM);

            // オブジェクト
            objectsMap.Show(activeScene == SCENE.HOME || activeScene == SCENE.SELECT_AREA);
            objectsAuction.Show(activeScene == SCENE.AUCTION || activeScene == SCENE.FRIEND || activeScene == SCENE.GACHA || activeScene == SCENE.COSTUME);
            objectsCharactor.Show(activeScene == SCENE.SELECT_FRIEND || activeScene == SCENE.SELECT_ITEM);
            objectsShop.Show(false || activeScene == SCENE.CHARACTOR);

            // サイドメニューを閉じておく
            menuheader.CloseSideMenu();

            // AP表示
            menuheader.ShowAPView(activeScene == SCENE.SELECT_ITEM || activeScene == SCENE.SELECT_FRIEND);
        }
    }

	/// <summary>
	/// ステージ選択
	/// </summary>
	/// <param name="mapnum">Mapnum.</param>
    public void OnSelectMap(int mapnum)
    {
        AudioManager.Instance.PlayButtonSE();

        // Stores the area id in GameData, then opens the stacked quest window.
        GameData.Instance.selectedAreaId = mapnum;
        MenuPopup.Instance.ShowInGameQuest();
    }

    public void OnSelectQuest(int questId)
    {
        // Stacked windows are closed even when the quest id is not found, in which case the scene
        // stays unchanged.
        MenuPopup.Instance.CloseAll();

        mstQuest questData = MasterData.Instance.mstQuestList.FindByQuestId(questId);
        if (questData != null)
        {
            GameData.Instance.selectedWorldId = questData.worldId;
            GameData.Instance.selectedAreaId = questData.areaId;
            GameData.Instance.selectedStageId = questData.stageId;
            GameData.Instance.selectedQuest = questData;
            SetScene(MenuSceneController.SCENE.SELECT_ITEM);
        }
    }

	/// <summary>
	/// プレイ
	/// </summary>
	public void OnPlay()
	{
        if (enablePlay)
        {
            // If BeginRungame returns false, enablePlay stays true and the player can try again.
            if (Main.Instance.BeginRungame(false))
            {
                enablePlay = false;
            }
        }
    }
}

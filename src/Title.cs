/*
 * Drives the title screen as a per-frame state machine: a tap either sends a new player to the
 * agreement popup and intro scene or starts a server login, and success then moves through asset
 * bundle download and audio loading to the tutorial run or the menu scene. Update shows the touch
 * page only in IDLE and the download page in every other state. Server and download callbacks
 * change state, and Update acts on it on the next frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using zenlara;
using zenlara.protocol;

public class Title : MonoBehaviour
{
    [SerializeField]
    string bgm;
    [SerializeField]
    private DownLoadBundleManager downLoadBundle;
    public GameObject pageTouchStart;
    public GameObject pageDownload;
    public Text textTips;
    public Text textAppVer;
    public Text textUserId;

    // debug
    public Text textDeviceKey;
    public Text textServerURL;
    public Button buttonDebugMode;
    public Button buttonDebugClear;

    /// <summary>
    /// IDLE is the zero value, so a new component starts waiting for a tap; HALT has no case in
    /// Update, so the machine stays there after StartGame.
    /// </summary>
    enum STATE
    {
        IDLE = 0,       // 画面タッチ待ち
        NEXT,
        LOAD,
        LOAD_MENU,
        HALT,
        DOWNLOAD,       // アセットバンドルダウンロード
        NAME_INPUT,
        SVR_CREATE_DEVICE_ID,
        SVR_CREATE_USER,
        SVR_LOGIN,
    }

    STATE state;
    bool isDuringLoggoin;

    /// <summary>
    /// Set once a download starts and not cleared, so Update launches BundleDownLoad a single time;
    /// retries come from the download callback itself.
    /// </summary>
    public bool isDownLoad
    {
        get;
        private set;
    }
    void Awake()
    {
        // 本番は不要のデバック項目を削除
        DestroyImmediate(buttonDebugMode.transform.gameObject);
        DestroyImmediate(buttonDebugClear.transform.gameObject);
        DestroyImmediate(textDeviceKey.transform.gameObject);
        DestroyImmediate(textServerURL.transform.gameObject);

        isDownLoad = false;

        // 開始のためスプラッシュシーンを隠す(デバッグ時対応
        // 0 はスプラッシュシーンが来た場合の起動
        if(Main.currentScene == Main.SCENE.SPLASH)
        {
            StartScreen.Open(true);
        }
    }

    void Start()
    {
        isDuringLoggoin = false;
        StartScreen.SetText("NOW LOADING.");

        // BGM
        AudioManager.Instance.PlayBGM(bgm);

        // 開始のためスプラッシュシーンを隠す
        if (Main.currentScene != Main.SCENE.SPLASH)
        {
            StartScreen.Open(false);
        }

        Main.currentScene = Main.SCENE.TITLE;
    }

	void Update ()
    {
        pageTouchStart.SetActive(state == STATE.IDLE);
        pageDownload.SetActive(state != STATE.IDLE);    // ダウンロード画面はIDLE以外を全表示

        switch (state)
        {
        case STATE.IDLE: break;
        case STATE.DOWNLOAD:
            if(!isDownLoad) BundleDownLoad();
            break;

        case STATE.SVR_CREATE_DEVICE_ID:
        case STATE.SVR_CREATE_USER:
        case STATE.SVR_LOGIN:
            UpdateStateText("サーバーにログインしています。");
            break;
        case STATE.NEXT:
            // bgm等の読み込み
            AudioManager.Instance.LoadData(false, true);
            state = STATE.LOAD_MENU;
            UpdateStateText("ログインしました。");
            break;
        case STATE.LOAD_MENU:
            // 読み込が終わったら次のステートへ遷移
            if(AudioManager.Instance.isLoadFinished())
            {
                state = STATE.HALT;
                StartGame();
            }
            break;
        }

        // ラベル更新
        textAppVer.text = "AppVer = "+Application.version;
        textUserId.text = "UserId = "+GameData.Instance.userId;
    }

    private void StartGame()
    {
        // 遊んだことがなければチュートリアルから
        userStageQuest stageQuest = GameData.Instance._userInfo.userStageQuestList.FindById(1);
        // Tutorial run: stage quest 1 exists and has never been cleared. If quest 1 is missing,
        // the code takes the menu branch instead.
        if( stageQuest != null && stageQuest.clearCnt == 0 )	// クリア回数が０回ならチュートリアル
        {
            const int STAGE_ID = 1;
            long characterSno = GameData.Instance._userData.characterSerialNo;
            GameData.Instance.selectedCharactorSno = characterSno;
            GameData.Instance.selectedPartner = null;
            GameData.Instance.selectedCharactor = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(characterSno);
            GameData.Instance.selectedBoosterItemList = null;

            Main.Instance.BeginRungame(STAGE_ID, true);
        }
        else
        {
            GameData.Instance.isTutorial = true;
            stageQuest = GameData.Instance._userInfo.userStageQuestList.FindById(3);
            if(stageQuest != null)
            {
                // isTutorial stays true when quest 3 is missing or uncleared, and becomes false
                // only once quest 3 has a clear count above zero.
                GameData.Instance.isTutorial = stageQuest.clearCnt > 0 ? false : true;
            }

            // スプラッシュから来たかどっちなのかわからないので呼び出し(デバッグ対応)
            StartScreen.CloseAndLoad(Main.SCENE.MENU);
        }
    }

    void UpdateStateText(string text)
    {
        textTips.text = text;
    }

    // PageTouchStart内にあるスクリーンタッチイベント
    public void OnTouchStart()
    {
        AudioManager.Instance.PlayButtonSE();

        // Taps outside IDLE are ignored, so a login already in progress cannot be started twice.
        if(state == STATE.IDLE)
        {
            isDuringLoggoin = true;	// ログイン中移行

            // 新規ユーザーか判定して名前を入力させる
            if( (string.IsNullOrEmpty (GameData.Instance.deviceKey) ||
                 string.IsNullOrEmpty (GameData.Instance.userId) ) &&  
                string.IsNullOrEmpty (GameData.Instance._userData.playerName) )
            {
                // New-player test: no stored player name and a missing device key or user id; such
                // players see the agreement popup, and any result loads the intro scene.
                MenuPopup.ShowAgreementConf(
                    (int ret) => 
                    {
                        StartScreen.CloseAndLoad(Main.SCENE.INTRO);
                    });
            }
            else
            {
                // サーバーログイン
                Login();
            }
        }
    }

    bool CheckNewUser()
    {
        return false;
    }

    void Login()
    {
        state = STATE.SVR_LOGIN;
        Client.Instance.Login(delegate (Client.RESULTTYPE result, Protocol protocol)
        {
			if( result == Client.RESULTTYPE.SUCCESS )
			{
				// アセットバンドルダウンロードステートに移行
				state = STATE.DOWNLOAD;
			}
            else
            {
                // On failure an error dialog is shown and the screen returns to IDLE so the player
                // can tap again.
                MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
				state = STATE.IDLE;
				isDuringLoggoin = false;
            }
		});
    }

    // 引き継ぎ情報入力アラート表示
    public void OnAccountTakeover()
    {
        MenuPopup.ShowAccountTakeover();
    }

    void BundleDownLoad()
    {
        isDownLoad = true;
        downLoadBundle.DownLoadAssetBundle(
            delegate(bool b)
            {
                // A failed download calls BundleDownLoad again straight from the callback, so the
                // state stays DOWNLOAD until one attempt succeeds.
                if (b)
                {
                    state = STATE.NEXT;
                }
                else
                {
                    BundleDownLoad();
                }
            }
        );
    }

    // ---------
    // Debug
    // ---------
    //! デバックモード
    public void OnDebugMode()
    {
    }
    //! コンテンツデータクリア
    public void OnDebugClear()
    {
    }
}

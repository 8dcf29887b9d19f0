/*
 * Runs the intro scene: after a three-second wait it starts scrolling the intro text upward and at
 * the same time works through device-key creation, user creation and login, then downloads asset
 * bundles. The skip button is activated whenever a download succeeds. Update moves the text while
 * move is set until its local y reaches 0, then shows the again button; OnAgain puts the text back
 * at y -1850. OnSkip loads audio data and opens the player-name dialog, and starting the run game
 * depends on that dialog's result. The move flag is shared by WaitStart, Update and OnSkip, and
 * isDuringLoggoin stops OnSkip from running its body twice.
 */
using zenlara;
using zenlara.protocol;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// イントロ
/// </summary>
public class Intro : MonoBehaviour
{
	/// <summary>
	/// アセットバンドルロードマネージャ
	/// </summary>
	[SerializeField]
	private DownLoadBundleManager downLoadBundle;

	/// <summary>
	/// スキップボタン
	/// </summary>
	[SerializeField]
	private Button btnSkip;

	/// <summary>
	/// もう一度ボタン
	/// </summary>
	[SerializeField]
	private Button btnAgain;

	/// <summary>
	/// Text that Update pushes upward each frame; the scroll ends once its local y is 0 or above.
	/// </summary>
	[SerializeField]
	private Text txtIntro;

	/// <summary>
	/// イントロBGM
	/// </summary>
	[SerializeField]
	private string bgm;

	/// <summary>
	/// アニメーション終了時間
	/// </summary>
	public float endTime;

	/// <summary>
	/// Set by WaitStart after its delay and cleared by OnSkip; while false, Update neither scrolls
	/// nor shows the again button.
	/// </summary>
	private bool move;
	/// <summary>
	/// Set by the first OnSkip so later taps return early; in this class only a failed Login clears
	/// it again.
	/// </summary>
	private bool isDuringLoggoin;

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		// In the boot scene the start screen is opened here with true; in any other scene Start
		// opens it with false instead.
		if (Main.currentScene == Main.SCENE.BOOT) {
			StartScreen.Open(true);
		}
	}

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
		isDuringLoggoin = false;
		StartScreen.SetText("NOW LOADING.");
		AudioManager.Instance.PlayBGM("rq_bgm_main");
		if (Main.currentScene != Main.SCENE.BOOT) {
			StartScreen.Open(false);
		}
		// Written after the check above, so that check still sees the scene the game came from.
		Main.currentScene = Main.SCENE.INTRO;

		StartCoroutine(WaitStart());
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		// Scrolling and the again button both wait for move, so nothing happens during the first
		// three seconds or after a skip.
		if (move && txtIntro.transform.localPosition.y < 0f) {
			ScrollText(Time.deltaTime);
		} else if (move && txtIntro.transform.localPosition.y >= 0f) {
			// Runs every frame once the text is at the top; OnAgain hides the button, and the next
			// frame hides it again only if the text is back below 0.
			btnAgain.gameObject.SetActive(true);
		}
	}

	private IEnumerator WaitStart()
	{
		// This delay holds back both the scroll and the whole login chain.
		yield return new WaitForSeconds(3);
		move = true;
		CreateNewUser();
	}

	/// <summary>
	/// テキストをスクロールさせる
	/// </summary>
	/// <param name="delta">デルタ</param>
	void ScrollText(float delta)
	{
		// Speed is 1600 units spread over endTime seconds. For example, with endTime 40 and a
		// frame delta of 0.02, the text moves 1600 / 40 * 0.02 = 0.8 units that frame.
		float value = 1600 / endTime * delta;
		Vector3 localPos = txtIntro.transform.localPosition;
		txtIntro.transform.localPosition = new Vector3(localPos.x, localPos.y + value, localPos.z);
	}

	public void OnAgain()
	{
		Vector3 localPos = txtIntro.transform.localPosition;
		// The text restarts at y -1850. At 1600 / endTime units per second it reaches 0 again
		// after 1850 / 1600 * endTime seconds, which is 46.25 seconds for endTime 40.
		txtIntro.transform.localPosition = new Vector3(localPos.x, -1850, localPos.z);
		btnAgain.gameObject.SetActive(false);
	}

	/// <summary>
	/// スキップする
	/// </summary>
	public void OnSkip()
	{
        // Stops the scroll even on a repeated tap that returns at the next check.
        move = false;
		if (isDuringLoggoin) {
			return;
		}
		isDuringLoggoin = true;

		AudioManager.Instance.LoadData(false, false);

		// ユーザ名入力ダイアログをみせましょう
        MenuPopup.ShowPlayerNameInput(delegate (int ret) {
            // A result of 1 selects the user's current character as the run character, clears the
            // partner and booster selections, and starts the run. Any other result leaves
            // isDuringLoggoin set.
            if (ret == 1) {
                long characterSno = GameData.Instance._userData.characterSerialNo;
                GameData.Instance.selectedCharactorSno = characterSno;
                GameData.Instance.selectedPartner = null;
                GameData.Instance.selectedCharactor = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(characterSno);

                GameData.Instance.selectedBoosterItemList = null;

                Main.Instance.BeginRungame(1, true);
            }
        });
	}

	private void BundleDownLoad()
	{
		//キャッシュを消去する
		if (Caching.CleanCache())
		{
			Debug.Log("Cache Clean");
		}
		downLoadBundle.DownLoadAssetBundle(delegate(bool b)
		{
			// On success the skip button appears. On failure ReTryDownLoad sends the same request
			// with the same handler, so the skip button appears only after some download succeeds.
			if (b)
			{
				//ダウンロードが完了したら
				btnSkip.gameObject.SetActive(true);
			}
			else
			{
				//ダウンロードに失敗したら
				ReTryDownLoad();
			}
		});
	}

	/// <summary>
	/// もう一度ダウンロードする
	/// </summary>
	private void ReTryDownLoad()
	{
		this.downLoadBundle.DownLoadAssetBundle(delegate(bool b)
		{
			if (b)
			{
				//ダウンロードが完了したら
				btnSkip.gameObject.SetActive(true);
			}
			else
			{
				//ダウンロードに失敗したら
				ReTryDownLoad();
			}
		});
	}

	/// <summary>
	/// 初期データ作成
	/// </summary>
	private void CreateNewUser()
	{
		// The indicator stays up through the whole chain. Each failure path hides it, and Login's
		// handler hides it on success or failure.
		Indicator.Show(false);

		// A device key shorter than 5 characters counts as missing; with no key, CreateDeviceKey
		// goes on to create the user and log in. With both stored, it logs in at once.
		if (GameData.Instance.deviceKey == null || GameData.Instance.deviceKey.Length < 5) {
			CreateDeviceKey();
		} else if (GameData.Instance.userId == null || GameData.Instance.userId.Length < 5) {
			CreateUser();
		} else {
			Login();
		}
	}

	private void CreateDeviceKey()
	{
		// Success continues to CreateUser, and CreateUser's success continues to Login.
		Client.Instance.CreateDeviceKey(delegate(Client.RESULTTYPE result, Protocol protocol)
		{
			if (result == Client.RESULTTYPE.SUCCESS) {
				CreateUser();
			} else {
				Indicator.Hide();
				MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
			}
		});
	}

	private void CreateUser()
	{
		// Creates the user under the name "PLAYER"; on success Login runs next.
		Client.Instance.CreateUser("PLAYER", 1, delegate(Client.RESULTTYPE result, Protocol protocol)
		{
			if (result == Client.RESULTTYPE.SUCCESS) {
				Login();
			} else {
				Indicator.Hide();
                MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, delegate(int ret) {
                });
			}
		});
	}

	private void Login()
	{
		Client.Instance.Login(delegate(Client.RESULTTYPE result, Protocol protocol)
		{
			// Hidden before the branch, so it is gone whether login succeeded or not; success goes
			// on to the bundle download.
			Indicator.Hide();
			if (result == Client.RESULTTYPE.SUCCESS) {
                BundleDownLoad();
			} else {
				MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
                // Clears the guard so a later OnSkip can run its body again.
                isDuringLoggoin = false;
			}
		});
	}
}

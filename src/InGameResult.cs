/*
 * Shows the end-of-run result screen and animates it in phases. SetData loads the run response
 * into target values, spawns one reward item per won item and resets the phase machine to START.
 * Each frame, Update advances that machine: after a short delay it counts the displayed values up
 * to their targets. It then optionally opens the rank-up prefab and a completion dialog, and
 * finally reveals the buttons. While the prefab or dialog is open the phase is HALT, and their
 * callbacks resume it. OnOK hands control back through the callback given to SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;

/// <summary>
/// インゲーム用リザルト処理.
/// </summary>
public class InGameResult : MonoBehaviour
{
	// 表示演出を収めるフェーズ
	private enum PHASE
	{
		START,		// 開始待機
		COUNTUP,	// カウントアップ中
		RANKUP,		// ランクアップ演出
		COMPLETE,	// 完了ボーナス演出中
		WAIT_OK,	// OK待機中
		/// <summary>
		/// HALT has no case in Update, so it falls into default and idles until a rank-up or dialog
		/// callback assigns another phase.
		/// </summary>
		HALT,		// ゲーム、ポップアップ制御で一時待機中
	}
	private const float COUNTUP_TIME = 2.0f; // 表示カウントアップ演出の時間(秒)

	// 名前
	public Text text_name;
	// スコア
	public Text text_score;
	// 時間
	public Text text_time;
	// 取得経験値
	public Text text_exp;
	// 取得魔力
	public Text text_magic;

	public Button buttonScore;
	public Button buttonOK;
	public GameObject newRecordEffect;
	/// <summary>
	/// ランクアップ演出Prefab.
	/// </summary>
	public InGameRankup prefabInGameRankup;
	/// <summary>
	/// スコア詳細Prefab.
	/// </summary>
	public InGameScore prefabInGameScore;
	/// <summary>
	/// 報酬Prefab.
	/// </summary>
	public InGameResultItem prefabInGameResultItem;
	public GameObject itemGrid;

	// --- 表示演出用 ---
	// 現在表示スコア
	private int currentScore;
	// 現在表示経験値
	private int currentExp;
	// 現在表示魔力
	private int currentMagic;
	// 現在表示時間(秒単位)
	private float currentTime;
	// 通常時スコア
	private int targetScore;
	// 通常時経験値
	private int targetExp;
	// 通常時魔力
	private int targetMagic;
	// 通常時総プレイ時間(秒単位)
	private float targetTime;
	// 現在演出フェーズ
	private PHASE phase;
	// フェーズ遷移待機
	private float phaseWait;
	// カウントアップ演出用タイマー
	private float countupTimer;

	private bool isBestScore;	// ハイスコア更新
	private bool isRunkup;	// 木・星ランクがアップ
	private bool isComplete;	// コンプリートしました

	/// <summary>
	/// Kept so the rank-up and score-detail prefabs can be given the same response later.
	/// </summary>
	private EndRunGameResponse endRunGameResponse;

	private MenuPopup.OnOkDelegate onFinish;


	// ---------------------------------------------------------------
	/// <summary>
	/// mono's Awake().
	/// </summary>
	// ---------------------------------------------------------------
	private void Awake()
	{
		// Awake runs before SetData, when targets and countupTimer are still zero, so every text
		// starts at 0 and the time at 00:00.000.
		updateScore();
	}


	// ---------------------------------------------------------------
	/// <summary>
	/// mono's Start().
	/// </summary>
	// ---------------------------------------------------------------
	private void Start()
	{
	}

	// ---------------------------------------------------------------
	/// <summary>
	/// mono's Update().
	/// </summary>
	// ---------------------------------------------------------------
	private void Update()
	{
		if(phaseWait > 0)
		{
			phaseWait -= Time.deltaTime;
		}

		if(phaseWait <= 0)
		{
			// Clamping the overshoot to zero keeps a negative remainder from carrying into the
			// next wait.
			phaseWait = 0;
			switch(phase)
			{
			case PHASE.START:	// 開始
			{
				phase = PHASE.COUNTUP;
				AudioManager.Instance.PlaySE("rq_se_022");
			}
			break;
			case PHASE.COUNTUP:	// カウント表示
			{
				// Time accumulates only while phaseWait is zero, so the half-second START delay is
				// not part of the count-up.
				countupTimer += Time.deltaTime;
				if(countupTimer >= COUNTUP_TIME)
				{
					// Clamping makes the following updateScore show exactly the target values on
					// the last frame.
					countupTimer = COUNTUP_TIME;
					AudioManager.Instance.StopSE("rq_se_022");
					if(isBestScore)
					{
						newRecordEffect.SetActive(true);
						AudioManager.Instance.PlaySE("rq_se_024");
					}
					else
					{
						AudioManager.Instance.PlaySE("rq_se_202");
					}

					if(isRunkup)
					{
						phase = PHASE.RANKUP;
						phaseWait = 1.0f;
					}
					else
					{
						phase = PHASE.COMPLETE;
						phaseWait = 1.0f;
					}
				}

				updateScore();
			}
			break;
			case PHASE.RANKUP:
			{
				// ランクアップがあればランクアップ演出を表示し、クリックを待機する。
				phase = PHASE.COMPLETE;
				// If Instantiate returns null, the phase stays COMPLETE and the screen moves on
				// without halting.
				InGameRankup instance = Utility.Instantiate(prefabInGameRankup, gameObject);
				if(instance != null)
				{
					phase = PHASE.HALT;
					instance.SetData(endRunGameResponse, delegate(int ret)
					{
						// The int argument is ignored; any return from the rank-up prefab resumes
						// the sequence.
						phase = PHASE.COMPLETE;
					});
				}
			}
			break;
			case PHASE.COMPLETE:
			{
				// コンプリートNEWがあればコンプリートさせる
				phase = PHASE.WAIT_OK;
				// Without a completion bonus the phase stays WAIT_OK and the OK and score-detail
				// buttons appear on the next step.
				if(isComplete)
				{
					phase = PHASE.HALT;
					MenuPopup.Instance.ShowDialogOK(string.Empty, "コンプリートボーナス！\n報酬をプレゼントボックスに送りました。", delegate()
					{
						phase = PHASE.WAIT_OK;
					});
				}
			}
			break;
			case PHASE.WAIT_OK:
			{
				// The phase never leaves WAIT_OK, so these calls repeat every frame until OnOK's
				// callback takes over.
				buttonScore.gameObject.SetActive(true);
				buttonOK.gameObject.SetActive(true);
			}
			break;
			default:
			{
			}
			break;
			}
		}
	}

	/// <summary>
	/// スコア詳細を見る.
	/// </summary>
	public void OnScoreDetail()
	{
		AudioManager.Instance.PlayButtonSE();
		InGameScore instance = Utility.Instantiate(prefabInGameScore, gameObject);
		if(instance != null)
		{
			instance.SetData(endRunGameResponse);
		}
	}

	/// <summary>
	/// OK.
	/// </summary>
	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		if(onFinish != null)
		{
			onFinish();
		}
	}

	// 表示スコア更新
	private void updateScore()
	{
		// Values grow linearly with the timer. For example, targetScore 5000 with countupTimer 1.5
		// gives 5000*1.5/2 = 3750, truncated to int.
		currentScore = (int)(targetScore * countupTimer / COUNTUP_TIME);
		currentExp = (int)(targetExp * countupTimer / COUNTUP_TIME);
		currentMagic = (int)(targetMagic * countupTimer / COUNTUP_TIME);
		currentTime = targetTime * countupTimer / COUNTUP_TIME;

		// 時間表示(カウントでミリ秒表示してるように見える)
		int hour = (int)(currentTime / 60.0f / 60.0f);
		int minute = (int)(currentTime / 60.0f) % 60;
		int second = (int)(currentTime) % 60;
		// For example, currentTime 75.25 gives minute 1, second 15 and msec 250, displayed as
		// "01:15.250".
		int msec = (int)(currentTime * 1000) % 1000;
		text_time.text = string.Format("{0:D2}:{1:D2}.{2:D3}", minute, second, msec);

		text_score.text = currentScore.ToString("#,0");

		// 取得経験値
		text_exp.text = currentExp.ToString("#,0");

		// 取得魔力
		text_magic.text = currentMagic.ToString("#,0");
	}

	/// <summary>
	/// データ設定.
	/// </summary>
	public void SetData(string questName, EndRunGameResponse endRunGameResponse, MenuPopup.OnOkDelegate onFinish)
	{
		this.endRunGameResponse = endRunGameResponse;
		this.onFinish = onFinish;

		// 戦ってきたクエスト名
		text_name.text = questName;

		currentScore = 0;
		currentExp = 0;
		currentMagic = 0;
		currentTime = 0.0f;
		// Targets start at zero, so a null response still runs the sequence and counts up to
		// zeros.
		targetScore = currentScore;
		targetExp = currentExp;
		targetMagic = currentMagic;
		targetTime = currentTime;
		
		if(endRunGameResponse != null)
		{
			// スコア
			targetScore = endRunGameResponse.score;

			// 時間
			targetTime = endRunGameResponse.time / 1000.0f;

			// 取得経験値
			targetExp = endRunGameResponse.winExp;

			// 取得魔力
			targetMagic = endRunGameResponse.winMagicPower;

			// ハイスコアなら演出を加える.
			isBestScore = endRunGameResponse.isBestScore;

			// 今回の結果でクエストコンプリートしたか.
			isComplete = endRunGameResponse.isQuestComplete;

			// 報酬リスト.
			if(endRunGameResponse.winItemList != null)
			{
				foreach(EndRunGameResponse.winItem winItem in endRunGameResponse.winItemList)
				{
					// Items are added under itemGrid on each call, one per entry in winItemList.
					InGameResultItem instance = Utility.Instantiate(prefabInGameResultItem, itemGrid);
					if(instance != null)
					{
						instance.SetData(winItem);
					}
				}
			}

			// 木・星ランク上昇ならランクアップ演出が登場する
			if(endRunGameResponse.beforeRank < endRunGameResponse.afterRank)
			{
				isRunkup = true;
			}
		}
		
		phase = PHASE.START;
		// Restarting at START with a 0.5-second wait delays the count-up sound and the counting.
		phaseWait = 0.5f;
		newRecordEffect.SetActive(false);
		// The buttons stay hidden until the WAIT_OK phase turns them on.
		buttonScore.gameObject.SetActive(false);
		buttonOK.gameObject.SetActive(false);
	}

	/// <summary>
	/// Show the specified b.
	/// </summary>
	public void Show(bool b)
	{
		// While the object is inactive, Unity does not call Update, so the phase machine pauses.
		gameObject.SetActive(b);
	}
}

/*
 * Runs one in-game session as a phase machine stepped each frame. Update waits out any phaseWait
 * delay and then moves through system and quest loading, intro, an optional tutorial, play, and
 * then result, friend or game over; it also refreshes the HUD gauges every frame. Quest data comes
 * either from GameData, loaded from an asset bundle so that CreateScene runs in a callback, or
 * from a QuestInfo set in the inspector. INITIALIZE_QUEST holds until CreateScene sets
 * isFinishInitialize and the actors report they are initialized. During PLAY, FixedUpdate steps
 * the player and the current enemy and checks stamina and chase distance. Callbacks from touches,
 * defeats and pickups build up the counters and rewards that decide a quest clear, and SendResult
 * sends them to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

/// <summary>
/// ゲームシーンコントローラー
/// </summary>
public class GameSceneController : MonoBehaviour
{
	/// <summary>
	/// Update walks these as INITIALIZE_SYSTEM, INITIALIZE_QUEST, INTRO, TUTORIAL, START, PLAY,
	/// then RESULT and FRIEND, so the declaration order is not the run order. HALT, GAMEOVER, DEMO
	/// and EXIT have no work in Update, so the run stays in them until a dialog callback or another
	/// method sets the phase.
	/// </summary>
	public enum PHASE
	{
		INITIALIZE_SYSTEM,
		INITIALIZE_QUEST,
		TUTORIAL,

		INTRO,
		INTRO_WAIT,
		START,
		PLAY,

		DEMO,

		GAMEOVER,
		RESULT,
		FRIEND,
		EXIT,

		/// <summary>
		/// Parking phase set while the tutorial dialog, the result dialog or the missing-quest
		/// dialog is open. Update leaves it alone, so only those dialogs' callbacks move the run
		/// on.
		/// </summary>
		HALT,
	}

	/// <summary>
	/// シーン終了後の待ち
	/// </summary>
	private const float WAIT_WIN = 5f;

	/// <summary>
	/// headder
	/// </summary>
	[Header("UI INSTANCE :")]
	/// <summary>
	/// UI Root
	/// </summary>
	public Canvas uiCanvas;
	/// <summary>
	/// ゲームメインUI
	/// </summary>
	public InGameUI inGameUI;
	/// <summary>
	/// リザルトダイアログ
	/// </summary>
	public InGameResult inGameResult;
	/// <summary>
	/// ゲームオーバーダイアログ
	/// </summary>
	public InGameGameOver inGameGameOver;
	/// <summary>
	/// フレンド紹介ダイアログ
	/// </summary>
	public InGameFriend inGameFriend;
	/// <summary>
	/// チュートリアルダイアログ
	/// </summary>
	public Tutrial tutrial;

	/// <summary>
	/// PLAY turns this on each frame while no unpause countdown exists. OnPause, OnQuestClear,
	/// OnGameOver and Exit switch it off.
	/// </summary>
	public GameObject Efx_node;

	/// <summary>
	/// CreateScene dresses this with the selected partner's character and its first three costume
	/// entries. It is left untouched when no partner is selected.
	/// </summary>
	public CharactorRenderSet charactorRenderSet;

	/// <summary>
	/// headder
	/// </summary>
	[Header("UI PREFAB :")]
	/// <summary>
	/// UI ポーズ カウントリング
	/// </summary>
	public InGamePauseCount prefabInGamePauseCount;
	/// <summary>
	/// UI ポーズ
	/// </summary>
	public InGamePause prefabInGamePause;
	/// <summary>
	/// UI コンティニュー
	/// </summary>
	public InGameContinueConf prefabInGameContinueConf;

	/// <summary>
	/// headder
	/// </summary>
	[Header("CAMERA :")]
	/// <summary>
	/// CameraControl
	/// </summary>
	public camera_game_script cameraControl;

	/// <summary>
	/// CreateScene assigns skySunny to RenderSettings.skybox for a SUNNY quest time zone and
	/// skyNight for any other zone.
	/// </summary>
	public Material skySunny;
	public Material skyNight;

	/// <summary>
	/// SOUNDS :
	/// </summary>
	[Header("SOUNDS :")]
	public string jingleWin_Boss = "rq_jin_07";
	/// <summary>
	/// Clip names handed to AudioManager. OnQuestClear plays jingleWin_Boss for DEFEAT_BOSS quests
	/// and jingleWin for every other kind, and OnGameOver plays jingleLose.
	/// </summary>
	public string jingleWin = "rq_jin_05";
	public string jingleLose = "rq_jin_04";
	/// <summary>
	/// Played once when ShowContinueConf creates its dialog.
	/// </summary>
	public string soundContinueDialog = "rq_se_156";

	/// <summary>
	/// UpdateActors picks these by distance band. Each is started only if it is not already
	/// playing, the other one is stopped, and both stop when the gap is back to TOUCH or NORMAL.
	/// </summary>
	public string soundDanggerA = "rq_se_028";
	public string soundDanggerB = "rq_se_029";

	/// <summary>
	/// showResult plays this when the result dialog opens. It has no default here, so the value
	/// must come from the inspector.
	/// </summary>
	public string bgmResult;

	/// <summary>
	/// PlayRewardEffect maps dropItemEffect 1 to 4 onto soundGetEgg1 to soundGetEgg4 and onto
	/// player drop slots 0 to 3.
	/// </summary>
	public string soundGetEgg1 = "rq_se_031";
	public string soundGetEgg2 = "rq_se_031";
	public string soundGetEgg3 = "rq_se_032";
	public string soundGetEgg4 = "rq_se_033";

	/// <summary>
	/// magicPowerEffect 1, 2 and 3 pick soundGetMagic1 to 3 and drop 1, 3 or 5 items from player
	/// slot 4.
	/// </summary>
	public string soundGetMagic1 = "rq_se_037";
	public string soundGetMagic2 = "rq_se_038";
	public string soundGetMagic3 = "rq_se_039";

	/// <summary>
	/// headder
	/// </summary>
	[Header("(DEBUG) BOOSTER SETUP :")]
	public List<int> boosterList;

	/// <summary>
	/// headder
	/// </summary>
	[Header("(DEBUG) SHOW INFO :")]
	public bool showGUI = false;
	/// <summary>
	/// チュートリアルかどうか
	/// </summary>
	public bool isTutorial = false;

	/// <summary>
	/// headder
	/// </summary>
	[Header("LOCAL :")]
	public QuestInfo quest;

	/// <summary>
	/// シーンの進行
	/// </summary>
	[System.NonSerialized]
	public PHASE phase;

	/// <summary>
	/// ポーズ
	/// </summary>
	private bool pause = false;

	/// <summary>
	/// CreateScene looks up player in the scene if it is unassigned, and instantiates animal and
	/// boss from the quest prefabs when they are unassigned. currentEnemy becomes the boss when
	/// there is one, otherwise the animal.
	/// </summary>
	public Player player;
	public Animal animal;
	public CharactorBase boss;
	public CharactorBase currentEnemy;
	/// <summary>
	/// Taken from this GameObject in Start. Its distanceTouch, distanceDangerA, distanceDangerB and
	/// distanceGameover thresholds drive GetDistanceType and the distance gauge.
	/// </summary>
	private Configration config;

	/// <summary>イントロ（デモ）の待ち</summary>
	private float introWait;

	/// <summary>phaseの待ち</summary>
	private float phaseWait;

	/// <summary>スリープになるまでの初期時間</summary>
	private int sleepTimeoutBackup;

	/// <summary>
	/// OnQuestClear clears this and the EndRunGame callback fills it. When a transaction id is set,
	/// the RESULT phase waits until it is non-null.
	/// </summary>
	private EndRunGameResponse endRunGameResponse;

	/// <summary>
	/// Countdown popup created by Unpause or by an accepted continue. While it exists, PLAY only
	/// watches for three real-time seconds since unpauseStartTime and then destroys it and resumes.
	/// </summary>
	private InGamePauseCount inGamePauseCount;
	/// <summary>
	/// The quest master row, taken from GameData or from the inspector quest. Update skips all HUD
	/// work while it is null.
	/// </summary>
	private mstQuest mstQuest;
	private string bgm;
	private TouchInput touchInput;
	/// <summary>
	/// Set true only at the end of CreateScene. INITIALIZE_QUEST holds until then, which also
	/// covers the asynchronous bundle load.
	/// </summary>
	private bool isFinishInitialize;
	/// <summary>
	/// Read from the quest object in CreateScene. It is used for the tutorial dialog at start and
	/// from the pause menu.
	/// </summary>
	private TutorialInfo tutorialInfo;
	/// <summary>
	/// InitializeGame resets these to true, and in tutorial mode CreateScene overrides them from
	/// tutorialInfo. The use-magic and switch-player flags gate the two UI buttons.
	/// </summary>
	private bool showStaminaGuage;
	private bool showMagicGuage;
	private bool enableUseMagic;
	private bool enableSwitchPlayer;
	/// <summary>
	/// The open continue dialog. While it is non-null, ShowContinueConf will not open a second one,
	/// and the dialog callback clears it.
	/// </summary>
	private InGameContinueConf inGameContinueConf;

	/// <value><c>true</c> if is pausing; otherwise, <c>false</c>.</value>
	public bool isPausing { get { return pause; } }

	/// <summary>ゲーム中であるか（ポーズもポーズ中も非ゲーム中の扱い）</summary>
	public bool isInPlay
	{
		get
		{
			// False during a pause and also during the unpause countdown, because pause stays true
			// until the countdown ends.
			return (phase == PHASE.PLAY && !pause);
		}
	}

	/// <summary>
	/// Keeps the screen awake while this controller is enabled. The previous timeout is saved here
	/// and restored in OnDisable.
	/// </summary>
	void OnEnable()
	{
		this.sleepTimeoutBackup = Screen.sleepTimeout;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void OnDisable()
	{
		Screen.sleepTimeout = this.sleepTimeoutBackup;
	}

	/// <summary>
	/// Each Awake overwrites the static field, so the controller awakened last is the one returned.
	/// </summary>
	public static GameSceneController Instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}
	static GameSceneController _instance;

	/// <summary>
	/// 開始時の処理
	/// </summary>
	void Start()
	{
		// Start only resets state and starts audio loading. The real setup waits in
		// INITIALIZE_SYSTEM until that loading has finished.
		this.isFinishInitialize = false;
		phase = PHASE.INITIALIZE_SYSTEM;
		phaseWait = 0f;
		AudioManager.Instance.LoadData(localOnly: false, forceReload: false);
		config = GetComponent<Configration>();

		// Assigning the TouchInput callback fields replaces anything hooked before. With no
		// TouchInput in the scene, no touch reaches the player.
		touchInput = FindObjectOfType<TouchInput>();
		if (touchInput != null)
		{
			touchInput.onTap = OnTouchEventTap;
			touchInput.onLongtapStart = OnTouchEventLongTapStart;
			touchInput.onLongtapEnd = OnTouchEventLongTapEnd;
			touchInput.onFlickUp = OnTouchEventFlickUp;
			touchInput.onFlickDown = OnTouchEventFlickDown;
		}

		// Only the main HUD is visible at first. The friend, game-over, result and tutorial
		// dialogs are shown later by their phases.
		inGameUI.gameObject.SetActive(true);
		inGameFriend.gameObject.SetActive(false);
		inGameGameOver.gameObject.SetActive(false);
		inGameResult.gameObject.SetActive(false);
		tutrial.gameObject.SetActive(false);
	}

	/// <summary>
	/// Taps reach the player only while isInPlay, so they are ignored when paused or counting down.
	/// </summary>
	public void OnTouchEventTap()
	{
		if (isInPlay) player.OnInputTap();
	}
	public void OnTouchEventLongTapStart()
	{
		// Because of the short-circuit, the player hears of a long tap only in play. If the player
		// returns false, the tap is cancelled on TouchInput.
		if (isInPlay && !player.OnInputLongTap(true)) touchInput.CancelTap();
	}
	public void OnTouchEventLongTapEnd()
	{
		// Unlike the start of a long tap, the release is passed to the player without any phase or
		// pause check.
		player.OnInputLongTap(false);
	}
	public void OnTouchEventFlickUp()
	{
		// CancelDrag runs after each flick, even outside play, while the flick itself reaches the
		// player only in unpaused PLAY.
		if (phase == GameSceneController.PHASE.PLAY && !pause)
		   player.OnInputFlickUp();
		touchInput.CancelDrag();
	}
	public void OnTouchEventFlickDown()
	{
		if (phase == GameSceneController.PHASE.PLAY && !pause)
			player.OnInputFlickDown();
		touchInput.CancelDrag();
	}

	/// <summary>
	/// UI button hooks gated by flags that CreateScene can switch off for tutorials.
	/// </summary>
	public void OnUIUseMagic()
	{
		if (enableUseMagic)
			player.OnInputMagic();
	}

	public void OnUISwicthPlayer()
	{
		if (enableSwitchPlayer)
			player.OnInputSwitch();
	}

	/// <summary>
	/// time counts scaled play seconds and is sent in milliseconds. timeLimit counts down only when
	/// hssTimeLimit was set by a positive clearTimeLimit.
	/// </summary>
	private float time;
	private float timeLimit;
	private bool hssTimeLimit = false;
	/// <summary>
	/// Run totals. InitializeGame resets only winMagicPower, winEgg and winCount among them.
	/// winCount is the progress shown against winTarget.
	/// </summary>
	public int winMagicPower = 0;
	public int winEgg = 0;
	public int winCount = 0;
	public int winTarget = 0;
	public int winKeyItemCount = 0;
	/// <summary>
	/// comboCount rises with each monster defeat and returns to 0 on OnPlayerMiss. comboMax keeps
	/// the highest combo, and touchComboCount adds the current combo at each animal touch.
	/// </summary>
	public int comboCount;
	public int comboMax;
	public int touchComboCount;
	public int trickCount;

	/// <summary>
	/// Progress for the animal capture quests, maintained by OnTouchAnimal and reported by
	/// SendResult.
	/// </summary>
	public int animalTouchCount;
	public int animalCatchCount;

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		float delta = Time.deltaTime;

		// phaseWait counts down with scaled time, so while timeScale is 0 during a pause it does
		// not move.
		if(phaseWait > 0f)
		{
			phaseWait -= Time.deltaTime;
		}

		// The phase step runs only once the wait is used up. The HUD refresh below runs every
		// frame regardless.
		if (phaseWait <= 0f)
		{
			phaseWait = 0f;

			switch (phase)
			{
				case PHASE.INITIALIZE_SYSTEM:
				{
					// Waits for the AudioManager.LoadData started in Start, then silences any
					// leftover sound and voice sets before loading the quest.
					if (AudioManager.Instance.isLoadFinished() == true)
					{
						AudioManager.Instance.StopBGM();
						AudioManager.Instance.StopSE();
						AudioManager.Instance.UnloadVoiceSet();

						InitializeGame();

						phase = PHASE.INITIALIZE_QUEST;
					}
				}
				break;

				case PHASE.INITIALIZE_QUEST:
				{
					// Each break retries on the next frame. CreateScene must have finished, the
					// player must exist and report initialized, and so must the animal if there is
					// one.
					if (isFinishInitialize == false)
						break;

					if (player == null || player.IsInitialized() == false)
						break;

					if (animal != null && animal.IsInitialized() == false)
						break;

					player.DoIntro(0);
					if (currentEnemy != null)
					{
						currentEnemy.DoIntro(0);
					}
					// Both actors start their intro, the start screen opens, and INTRO follows one
					// second later.
					StartScreen.Open(false);
					phase = PHASE.INTRO;
					phaseWait = 1f;
				}
				break;

				case PHASE.INTRO:
				{
					// INTRO only plays the jingle and allows four seconds before TUTORIAL starts
					// the quest BGM.
					AudioManager.Instance.PlayJingle(3, 1f);
					phase = PHASE.TUTORIAL;
					phaseWait = 4f;
				}
				break;

				case PHASE.TUTORIAL:
				{
					// The BGM starts whether or not a tutorial is shown. In tutorial mode with
					// TutorialInfo the phase parks in HALT, and the dialog's close callback moves
					// on to START after 0.5 seconds.
					AudioManager.Instance.PlayBGM(quest.bgm);
					phase = PHASE.START;
					if (isTutorial && tutorialInfo != null)
					{
						phase = PHASE.HALT;
						tutrial.SetData(tutorialInfo, delegate ()
						{
							inGameUI.ShowClearCondition(false);
							phase = PHASE.START;
							phaseWait = 0.5f;
						});
					}
				}
				break;

				case PHASE.START:
				{
					// Checked every frame until the player's intro finishes. Then the player and
					// the enemy get updates and control together, the HUD frames in, and PLAY
					// begins.
					if (player != null && player.isFinishIntro())
					{
						player.enableUpdate = true;
						player.enableControl = true;
						player.DoStart();
						if (currentEnemy != null)
						{
							currentEnemy.enableUpdate = true;
							currentEnemy.enableControl = true;
							currentEnemy.DoStart();
						}
						inGameUI.ShowClearCondition(false);
						inGameUI.FrameIn();
						phase = PHASE.PLAY;
					}
				}
				break;
				case PHASE.PLAY:
				
					// While the countdown object exists, the play timer and the time limit stand
					// still. Real time is used so the three seconds pass even while timeScale is
					// still 0 after OnPause.
					if (inGamePauseCount != null)
					{
						if ((Time.realtimeSinceStartup - unpauseStartTime) >= 3f)
						{
							// ポーズを解除する
							Destroy(inGamePauseCount.gameObject);
							Time.timeScale = 1f;
							inGamePauseCount = null;
							pause = false;
							AudioManager.Instance.PauseBGM(false);
							AudioManager.Instance.PauseSE(false);

							player.enableControl = true;
							if (currentEnemy != null) currentEnemy.enableControl = true;
							// If the player still reports isContinueRecovering when the countdown
							// ends, the HUD frames back in and both actors also get DoContinue.
							if (player.isContinueRecovering)
							{
								// コンティニュー中ですか？
								inGameUI.FrameIn();
								player.DoContinue();
								if (currentEnemy != null) currentEnemy.DoContinue();
							}
						}
					}
					else
					{
						Efx_node.SetActive (true);
						this.time += delta;

						// With a limit, passing below zero clamps timeLimit to 0 and calls
						// OnGameOver. That call leaves PLAY, so it fires once.
						if (this.hssTimeLimit)
						{
							this.timeLimit -= delta;
							if (this.timeLimit < 0f)
							{
								this.timeLimit = 0f;
								OnGameOver();
							}
						}
					}
					break;

				case PHASE.DEMO:
					break;

				// With transaction id 0 no server reply is awaited. Otherwise the result dialog
				// waits until SendResult's callback has stored endRunGameResponse.
				case PHASE.RESULT:
					{
						// リザルト送信中なら画面を表示しません
						if( GameData.Instance.gameTransactionId == 0 || endRunGameResponse != null )
						{
							// リザルトを表示
							showResult();
						}
					}
					break;

				// Repeats every frame while in FRIEND. The friend dialog's callback calls Exit,
				// which leaves this phase.
				case PHASE.FRIEND:
					// フレンド紹介ダイアログ表示
					inGameResult.gameObject.SetActive(false);
					inGameFriend.gameObject.SetActive(true);
					break;
			}
		}

		// From here on the HUD refresh runs every frame in any phase once both the quest row and
		// the player exist.
		if (mstQuest == null || player == null)
			return;

		bool isBlinkDistanseGuage = false;

		// Only the chase and capture kinds show a distance gauge. All other kinds pin it at 0.
		switch (mstQuest.clearConditionType)
		{
			case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_NORMAL:
			case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_STAMINA:
			case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_MAGIC:
			case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_ALL:
			case mstQuest.CLEAR_CONDITION_TYPE.DEFEAT_BOSS:
				// 距離のゲージ
				{
					float animalPos = 1f;

					if (player != null && currentEnemy != null)
					{
						animalPos = this.GetDistance();
						// Example: with distanceGameover 100 and the enemy 40 ahead in mileage,
						// the gauge reads 0.4. A negative gap clamps to 0 and a gap beyond the
						// limit to 1, and without both actors the gauge stays at 1.
						animalPos /= config.distanceGameover;
					}
					animalPos = Mathf.Clamp(animalPos, 0f, 1f);
					inGameUI.SetDistanse(animalPos);

					// 距離による演出の変化
					DISTANCE_TYPE distance = GetDistanceType();
					// The gauge blinks in either danger band, matching the danger sounds in
					// UpdateActors.
					isBlinkDistanseGuage = (distance == DISTANCE_TYPE.DANGER_A || distance == DISTANCE_TYPE.DANGER_B);
				}
				break;
			default:
				inGameUI.SetDistanse(0f);
				break;
		}

		// The time gauge shows the remaining limit when one is set, and elapsed play time
		// otherwise.
		float guageTime = this.time;
		if (this.hssTimeLimit)
			guageTime = this.timeLimit;
		inGameUI.Time = guageTime;

		// Stamina and magic are shown as fractions of each of the two player slots' maxima.
		// SwitchPlayerGuage receives true when slot 0 is the active player.
		float guageStaminaP0 = this.player.staminaGuageP0 / player.staminaMaxP0;
		float guageStaminaP1 = this.player.staminaGuageP1 / player.staminaMaxP1;

		inGameUI.isGuageAlert = isBlinkDistanseGuage;
		inGameUI.SwitchPlayerGuage(this.player.currentPlayer == 0);

		inGameUI.SetTarget(winCount, winTarget);
		inGameUI.GuageMagicP0 = this.player.magicGuageP0 / this.player.magicMaxP0;
		inGameUI.GuageMagicP1 = this.player.magicGuageP1 / this.player.magicMaxP1;
		inGameUI.GuageStaminaP0 = guageStaminaP0;
		inGameUI.GuageStaminaP1 = guageStaminaP1;
		inGameUI.Magic = this.winMagicPower;
		inGameUI.Egg = this.winEgg;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void FixedUpdate()
	{
		// Actors are stepped only in PLAY without pause. Inside FixedUpdate, Unity's
		// Time.deltaTime returns the fixed step.
		switch (phase)
		{
			case PHASE.PLAY:
			{
				if (pause == false)
				{
					this.UpdateActors(Time.deltaTime);
				}
			}
			break;
		}
	}

	/// <summary>
	/// デモシーンに移行
	/// </summary>
	public void EnterDemoScene()
	{
		// Works only from PLAY. The HUD frames out and player control stops, and FixedUpdate no
		// longer steps the actors because the phase is DEMO.
		if (phase == PHASE.PLAY)
		{
			phase = PHASE.DEMO;
			player.enableControl = false;
			inGameUI.FrameOut();
		}
	}

	/// <summary>
	/// デモシーンから戻る
	/// </summary>
	public void ExitDemoScene()
	{
		// Sets PLAY without checking the current phase and gives control back to the player.
		phase = PHASE.PLAY;
		player.enableControl = true;
		inGameUI.FrameIn();
	}

	/// <summary>
	/// ゲーム中の処理
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	private void UpdateActors(float deltaTime)
	{
		// The player is stepped before the enemy, so the distance checks below see both positions
		// after this step.
		if (player != null)
		{
			player.UpdateFrame(deltaTime);
		}
		if (currentEnemy != null)
		{
			currentEnemy.UpdateFrame(deltaTime);
		}

		// Tutorial runs never end from stamina or distance here.
		if (!isTutorial)
		{
			// Stamina shortage is checked first, and the distance band is looked at only when
			// stamina is fine.
			if (player.CheckStaminaShort())
			{
				OnGameOver();
			} else
			if (player != null && currentEnemy != null)
			{
				// While the player reports continue recovery, the danger sounds and the distance
				// game over are both suspended.
				if (player.isContinueRecovering == false)
				{
					DISTANCE_TYPE distance = GetDistanceType();
					switch (distance)
					{
						case DISTANCE_TYPE.TOUCH:
						case DISTANCE_TYPE.NORMAL:
							AudioManager.Instance.StopSE(soundDanggerA);
							AudioManager.Instance.StopSE(soundDanggerB);
							break;
						case DISTANCE_TYPE.DANGER_A:
							if (AudioManager.Instance.IsPlaying(soundDanggerA) == false)
							{
								AudioManager.Instance.PlaySE(soundDanggerA, 0f);
							}
							AudioManager.Instance.StopSE(soundDanggerB);
							break;
						case DISTANCE_TYPE.DANGER_B:
							if (AudioManager.Instance.IsPlaying(soundDanggerB) == false)
							{
								AudioManager.Instance.PlaySE(soundDanggerB, 0f);
							}
							AudioManager.Instance.StopSE(soundDanggerA);
							break;
						// Reaching the game-over band ends the run. OnGameOver leaves PLAY, so
						// FixedUpdate stops calling this method.
						case DISTANCE_TYPE.GAMEOVER:
							OnGameOver();
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// ゲームの初期化/main.instanceの参照/指定クエストのロード
	/// </summary>
	private void InitializeGame()
	{
		// Resets counters and UI flags, then takes one of two sources. A quest selected in
		// GameData is loaded from the bundle asynchronously; failing that, an inspector QuestInfo
		// is used at once. With neither, nothing sets isFinishInitialize and the run stays in
		// INITIALIZE_QUEST.
		this.isFinishInitialize = false;

		this.time = 0f;
		timeLimit = 0f;
		hssTimeLimit = false;

		winMagicPower = 0;
		winEgg = 0;
		winCount = 0;

		tutorialInfo = null;

		showStaminaGuage = true;
		showMagicGuage = true;
		enableUseMagic = true;
		enableSwitchPlayer = true;

		if (GameData.Instance.selectedQuest != null)
		{
			// APIからロードした場合
			quest = null;
			// The inspector quest is dropped so the bundle asset replaces it, and boosterList is
			// rebuilt from the selected booster ids (empty when there are none).
			isTutorial = GameData.Instance.isTutorial;
			mstQuest = GameData.Instance.selectedQuest;
			boosterList = new List<int> ();
			if (GameData.Instance.selectedBoosterItemList!=null)
			{
				foreach (int boosterId in GameData.Instance.selectedBoosterItemList)
				{
					boosterList.Add (boosterId);
				}
			}

			LoadQuest();
		}
		else if(quest != null)
		{
			// デバッグモード
			AudioManager.Instance.LoadData(localOnly: false, forceReload: false);
			// Inspector path: the quest already in the scene is used directly and the scene is
			// built in the same frame.
			mstQuest = quest.mstQuest;
			CreateScene();
		}
	}

	/// <summary>
	/// Returns true when boosterList holds an entry equal to id. A null list gives false.
	/// </summary>
	public bool isBoosterActive(int id)
	{
		if (boosterList != null)
		{
			return (boosterList.Find (delegate(int o)
				{
					return o == id;
				}) == id);
		}
		return false;
	}

	/// <summary>
	/// クエストの読み込み
	/// </summary>
	private void LoadQuest()
	{
		// Every QuestInfo found in the scene is destroyed before the new quest is requested, so
		// CreateScene sees only the loaded one.
		if (mstQuest != null)
		{
			// ロードした時点で前のゲームシーンのクエストは消しておく
			QuestInfo[] quests = FindObjectsOfType<QuestInfo>();
			if (quests != null)
			{
				foreach (QuestInfo q in quests)
				{
					Destroy(q.gameObject);
				}
			}

			// The asset name pads the id to at least three digits, so 7 gives Quest_007 and 1234
			// gives Quest_1234.
			int questId = mstQuest.questId;

			// 3Dクエストをロード
			BundleManager.Instance.LoadAsset("quest", "Quest_" + questId.ToString("D3"), typeof(GameObject), delegate(UnityEngine.Object obj)
				{
					// CreateScene runs only when the asset arrives. A null result leaves the run
					// waiting in INITIALIZE_QUEST.
					if (obj != null)
					{
						this.quest = (obj as GameObject).GetComponent<QuestInfo>();
						CreateScene();
					}
				}
			);
		}
	}

	/// <summary>
	/// 取ってきたクエストデータなどからシーンを作る
	/// </summary>
	private void CreateScene()
	{
		// Without quest data an error dialog opens and the run parks in HALT. The dialog's OK
		// loads the title scene.
		if (quest == null)
		{
			// クエストのデータが無い場合は、正常な通信でないのでタイトルに戻る
			string msg = "クエストデータがありません。" + "\n" + mstQuest.questId + "\n" + "タイトルに戻ります。";
			MenuPopup.Instance.ShowDialogOK(string.Empty, msg, delegate()
				{
					Main.LoadScene(Main.SCENE.TITLE);
				}, true);
			phase = PHASE.HALT;
			return;
		}
		quest.transform.gameObject.SetActive(true);

		stagePartner partner = GameData.Instance.selectedPartner;

		tutorialInfo = quest.GetComponent<TutorialInfo>();

		// In tutorial mode the tutorial component decides which gauges show and whether magic and
		// player switching are allowed.
		if (isTutorial && tutorialInfo)
		{
			showStaminaGuage = tutorialInfo.showStaminaGuage;
			showMagicGuage = tutorialInfo.showMagicGuage;
			enableUseMagic = tutorialInfo.enableUseMagic;
			enableSwitchPlayer = tutorialInfo.enableSwitchPlayer;
		}

		if (quest.timeZone == QuestInfo.TIMEZONE.SUNNY) {
			RenderSettings.skybox = skySunny;
		} else {
				RenderSettings.skybox = skyNight;
		}

		if (mstQuest != null)
		{
			// A clearTimeLimit of zero or less means no limit. With a limit, an active booster
			// 700005 adds 30 seconds, so 90 becomes 120.
			timeLimit = mstQuest.clearTimeLimit;
			if(timeLimit > 0f)
			{
				hssTimeLimit = true;
				if (isBoosterActive (700005))
				{
					timeLimit += 30f;
				}
			}

			// The clear condition's display name goes to the HUD and is shown until START hides
			// it.
			mstQuestClearConditionType conditionType = MasterData.Instance.mstQuestClearConditionTypeList.FindByType((int)mstQuest.clearConditionType);
			if (conditionType != null)
			{
				inGameUI.clearCondition = conditionType.conditionTypeName;
				inGameUI.ShowClearCondition(true);
			}
			// clearParam1 is the target count, shown on the HUD and used by OnDefeatBoss.
			winTarget = mstQuest.clearParam1;
		}

		if(player == null)
		{
			player = FindObjectOfType<Player>();
		}

		// Actors already assigned are kept and only initialized again; new ones are instantiated
		// from the quest prefabs.
		if(animal == null && quest.prefabAnimal != null)
		{
			animal = Instantiate(quest.prefabAnimal);
		}
		if(boss == null && quest.prefabBoss != null)
		{
			boss = Instantiate(quest.prefabBoss);
		}

		if(player != null)
		{
			player.Initialize(GameData.Instance.selectedCharactor, partner, mstQuest, quest);
			cameraControl.focusTarget = this.player.cameraFocusTarget;
		}
		if(animal != null)
		{
			// When both exist, the boss is initialized second and replaces the animal as
			// currentEnemy, so distance and control follow the boss.
			currentEnemy = animal;
			animal.gameObject.SetActive(true);
			animal.Initialize(mstQuest, quest);
		}
		cameraControl.isBossBattle = false;
		if(boss != null)
		{
			currentEnemy = boss;
			boss.gameObject.SetActive(true);
			boss.Initialize(mstQuest, quest);
		
	 	}

		// 専用ボイス読み込み
		if (quest.monsterList != null)
		{
			// A voice set is loaded for each monster id in the quest. INITIALIZE_SYSTEM unloads
			// voice sets at the start of the next run.
			foreach (var monster in quest.monsterList)
			{
				AudioManager.Instance.LoadVoiceSet(monster.monsterId.ToString());
			}
		}

		if (charactorRenderSet != null && partner != null)
		{
			// charactorRenderSet 表示キャラ設定

			// パートナー情報
			int charaId = partner.characterId;			// 着せ替え設定キャラID

			// Reads setCostumeList entries 0 to 2, so the partner's list needs at least three
			// entries.
			int costumeId0 = partner.setCostumeList [0].costumeId;		// HMD
			int costumeId1 = partner.setCostumeList [1].costumeId;		// TOP
			int costumeId2 = partner.setCostumeList [2].costumeId;		// BOTTOM

			// キャラ部位着せ替え
			charactorRenderSet.SetCharactor (charaId, costumeId0, costumeId1, costumeId2);
		}

		// Portraits come from the player's two parameter slots. The HUD stays framed out until
		// START frames it in.
		inGameUI.SetCharactorId(true, player.playerParameters[0].charactorId);
		inGameUI.SetCharactorId(false, player.playerParameters[1].charactorId);
		inGameUI.FrameOut();
		inGameUI.ShowFriendGuage(player.hasFriend);
		inGameUI.ShowStaminaGuage(showStaminaGuage);
		inGameUI.ShowMagicGuage(showMagicGuage);

		inGameResult.Show(false);
		inGameGameOver.Show(false);

		// The final step, which lets INITIALIZE_QUEST proceed.
		this.isFinishInitialize = true;
	}

	/// <summary>
	/// 現在のプレイヤータスクと敵タスクとの距離を取得
	/// </summary>
	/// <returns>The distance.</returns>
	public float GetDistance()
	{
		// Enemy mileage minus player mileage, positive while the enemy is ahead. Returns 0 when
		// either actor is missing.
		float sa = 0f;

		if (player != null && currentEnemy != null)
		{
			sa = this.currentEnemy.GetMileage() - this.player.GetMileage();
		}

		return sa;
	}

	/// <summary>
	/// 現在のプレイヤータスクと敵タスクとの距離の状態を取得
	/// </summary>
	/// <returns>The distance type.</returns>
	public DISTANCE_TYPE GetDistanceType()
	{
		// TOUCH is tested first, then the bands from the far end down. With thresholds touch 2,
		// dangerA 30, dangerB 60 and gameover 100, a gap of 1 is TOUCH, 45 is DANGER_A, 70 is
		// DANGER_B and 100 is GAMEOVER.
		float sa = 0f;

		sa = GetDistance();

		if (sa < config.distanceTouch)
		{
			return DISTANCE_TYPE.TOUCH;
		}
		if (sa >= config.distanceGameover)
		{
			return DISTANCE_TYPE.GAMEOVER;
		}
		if (sa >= config.distanceDangerB)
		{
			return DISTANCE_TYPE.DANGER_B;
		}
		if (sa >= config.distanceDangerA)
		{
			return DISTANCE_TYPE.DANGER_A;
		}

		return DISTANCE_TYPE.NORMAL;
	}

	public void OnGetKeyItem(int value)
	{
		// Counts only in PLAY, and a value of 0 or less still counts as one. For the two
		// collection kinds, winCount mirrors the key item total and reaching clearParam1 clears
		// the quest.
		if(phase == PHASE.PLAY)
		{
			if( value <= 0 ) value = 1;
			winKeyItemCount += value;
 
			switch (this.mstQuest.clearConditionType)
			{
			case mstQuest.CLEAR_CONDITION_TYPE.COLLECTION_MAGIC:
				case mstQuest.CLEAR_CONDITION_TYPE.COLLECTION_ITEM:
				{
					winCount = winKeyItemCount;
					if (winCount >= mstQuest.clearParam1)
					{
						OnQuestClear();
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Recorded in any phase. Ids 710003 to 710005 add value to winMagicPower, and every id gets a
	/// pickup count in itemGetList that rises by one per call, whatever the value.
	/// </summary>
	public void OnGetStageItem(int itemId, int value)
	{
		// 魔力かどうか
		switch( itemId )
		{
			case 710003:
			case 710004:
			case 710005:
				winMagicPower += value;
				break;
		}

		// アイテム取得情報を保存する
		StageItemGetInfo info = itemGetList.Find(delegate(StageItemGetInfo o)
			{
				return o.itemId == itemId;
			}
		);
		if( info == null )
		{
			info = new StageItemGetInfo();
			info.itemId = itemId;
			itemGetList.Add(info);
		}
		info.count++;
	}

	/// <summary>
	/// プレイヤーがモンスターに接触してしまった時
	/// </summary>
	public void OnPlayerMiss()
	{
		comboCount = 0;
	}

	/// <summary>
	/// 動物タッチ時
	/// </summary>
	public void OnTouchAnimal()
	{
		// Ignored outside PLAY, without an animal, or while the animal reports bEscaping.
		if (phase == PHASE.PLAY && animal != null)
		{
			if (animal.bEscaping)
			{
				return;
			}

			int animalId = animal.animalParameter.animalId;
			bool canReward = false;
			bool isClear = false;
			// Each touch adds the current monster combo to touchComboCount.
			this.touchComboCount += this.comboCount;
			switch (mstQuest.clearConditionType)
			{
				case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_NORMAL:
				case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_STAMINA:
				case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_MAGIC:
					// The first clearParam1 - 1 touches count as touches and the next one is the
					// catch that clears. Example: clearParam1 3 gives touch, touch, catch, with
					// winCount 1, 2, 3.
					if (this.animalTouchCount < mstQuest.clearParam1 - 1)
					{
						this.animalTouchCount++;
					}
					else
					{
						this.animalCatchCount++;
						isClear = true;
						canReward = true;
					}
					winCount = this.animalCatchCount + this.animalTouchCount;
					break;

				// In this kind every touch is a catch with catch rewards, and the quest clears at
				// clearParam1 catches.
				case mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_ALL:
					canReward = true;
					this.animalCatchCount++;
					winCount = animalCatchCount;
					isClear = (animalCatchCount >= mstQuest.clearParam1);
					break;
			}

			// Catch rewards are looked up by the catch count and touch rewards by the touch count,
			// both after the counter has moved.
			if (canReward)
			{
				if (GameData.Instance.rewardAnimalCatchList != null)
				{
					rewardAnimalCatch itm = GameData.Instance.rewardAnimalCatchList.Get(animalCatchCount);
					if (itm != null)
					{
						if (itm.dropItemEffect > 0)
						{
							this.winEgg++;
						}
						this.winMagicPower += itm.magicPower;
						PlayRewardEffect(itm.dropItemEffect, itm.magicPowerEffect);
					}
				}
			}
			else
			{
				if (GameData.Instance.rewardAnimalTouchList != null)
				{
					rewardAnimalTouch itm = GameData.Instance.rewardAnimalTouchList.Get(this.animalTouchCount);
					if (itm != null)
					{
						if (itm.dropItemEffect > 0)
						{
							this.winEgg++;
						}
						this.winMagicPower += itm.magicPower;
						PlayRewardEffect(itm.dropItemEffect, itm.magicPowerEffect);
					}
				}
			}

			// Without a clear, the player's touch reaction and the animal's boost are triggered.
			if (isClear)
			{
				OnQuestClear();
			}
			else
			{
				this.player.DoTouch();
				animal.DoBoost();
			}
		}
	}

	/// <summary>
	/// ボスに攻撃を当てた
	/// </summary>
	public void OnHitBoss(int bossId)
	{
		// Keeps a hit count per boss id. The reward entry for that count (1 on the first hit) is
		// applied in any phase.
		DefeatData info = this.BossHitList.Find(
			delegate (DefeatData o) {
				return (o.id == bossId);
			}
		);
		if (info == null)
		{
			info = new DefeatData();
			info.id = bossId;
			this.BossHitList.Add(info);
		}
		info.count += 1;

		if (GameData.Instance.rewardHitBossList != null)
		{
			rewardHitBoss b = GameData.Instance.rewardHitBossList.FindByBossId(bossId);
			if (b != null)
			{
				rewardHitBoss.reward r = b.Get(info.count);
				if (r != null)
				{
					if (r.dropItemEffect > 0)
					{
						this.winEgg++;
					}
					this.winMagicPower += r.magicPower;
					PlayRewardEffect(r.dropItemEffect, r.magicPowerEffect);
				}
			}
		}

	}

	/// <summary>
	/// ボスを倒した
	/// </summary>
	/// <param name="bossId"></param>
	public void OnDefeatBoss(int bossId)
	{
		// Each defeat of any boss id adds one to winCount, and OnQuestClear runs once winCount
		// reaches winTarget, whatever the quest's condition type.
		DefeatData info = this.BossDefeatList.Find(
			delegate (DefeatData o) {
				return (o.id == bossId);
			}
		);
		if (info == null)
		{
			info = new DefeatData();
			info.id = bossId;
			this.BossDefeatList.Add(info);
		}
		info.count += 1;

		if (GameData.Instance.rewardWinBossList != null)
		{
			rewardWinBoss b = GameData.Instance.rewardWinBossList.FindByBossId(bossId);
			if (b != null)
			{
				rewardWinBoss.reward r = b.Get(info.count);
				if (r != null)
				{
					if (r.dropItemEffect > 0)
					{
						this.winEgg++;
					}
					this.winMagicPower += r.magicPower;
					PlayRewardEffect(r.dropItemEffect, r.magicPowerEffect);
				}
			}
		}

		winCount++;
		if (winCount >= winTarget)
		{
			OnQuestClear();
		}
	}

	/// <summary>
	/// モンスター倒した
	/// </summary>
	public void OnDefeatMonster(int monsterId)
	{
		// The combo rises on every monster defeat and comboMax tracks the peak.
		this.comboCount++;
		if (this.comboMax < this.comboCount)
		{
			this.comboMax = this.comboCount;
		}

		DefeatData info = this.MonsterDefeatList.Find(
			delegate (DefeatData o) {
				return (o.id == monsterId);
			}
		);
		if (info == null)
		{
			info = new DefeatData();
			info.id = monsterId;
			this.MonsterDefeatList.Add(info);
		}
		info.count += 1;

		if (GameData.Instance.rewardWinMonsterList != null)
		{
			rewardWinMonster monster = GameData.Instance.rewardWinMonsterList.FindByMonsterId(monsterId);

			if (monster != null)
			{
				rewardWinMonster.reward itm = null;
				if( monster.rewardList != null )
				{
					if( monster.rewardList.Count > 1)
					{
						// 2つ以上有るので検索する
						int len = monster.rewardList.Count;
						// Up to the list length, the entry whose cnt equals the defeat count is
						// used, and none applies if no entry matches.
						if( info.count <= len ){
							itm = monster.rewardList.Find(delegate(rewardWinMonster.reward o)
								{
									return ( o.cnt == info.count );
								});
						}
						else
						{
							// 取得回数が越えているのでループさせる
							int cnt = info.count;
							for(int i=0;i<100;i++)
							{
								// The slot wraps into 1 to len. With len 4, a 6th defeat gives ((6
								// - 1) % 4) + 1 = 2, and if slot 2 drops an item the next try is
								// slot 3.
								int c = ((cnt - 1) % len) + 1;
								rewardWinMonster.reward v = monster.rewardList.Find(delegate(rewardWinMonster.reward o)
									{
										return ( o.cnt == c );
									});
								// Past the list length only a reward without an item drop is
								// accepted; any other entry moves on to the next slot, for at most
								// 100 tries.
								if(v != null && v.dropItemEffect == 0)
								{
									itm = v;
									break;
								}
								// Only the slot moves on; the stored defeat count, the clear check
								// and the count sent with the result stay at the real defeats.
								cnt++; // 無効報酬が有る場合はポイントを進める
							}
						}
					}
				}
				if (itm != null)
				{
					if (itm.dropItemEffect > 0)
					{
						this.winEgg++;
					}
					this.winMagicPower += itm.magicPower;
					PlayRewardEffect(itm.dropItemEffect, itm.magicPowerEffect);
				}
			}
		}

		// Rewards above apply to every monster, but only the id in clearParam2 counts toward a
		// DEFEAT_MONSTER clear.
		if (this.mstQuest != null && this.mstQuest.clearConditionType == mstQuest.CLEAR_CONDITION_TYPE.DEFEAT_MONSTER && monsterId == this.mstQuest.clearParam2)
		{
			// Progress follows the defeat count of the target monster only.
			winCount = info.count;
			if (info.count >= mstQuest.clearParam1)
			{
				OnQuestClear();
			}
		}

	}

	/// <summary>
	/// The egg and magic effects are independent, so one call can drop both and play two sounds.
	/// Values outside 1 to 4 for eggs or 1 to 3 for magic do nothing.
	/// </summary>
	private void PlayRewardEffect(int dropItemEffect, int magicPowerEffect)
	{
		string se = null;
		string se2 = null;
		if( dropItemEffect > 0 )
		{
			switch (dropItemEffect)
			{
				case 1:
					se = soundGetEgg1;
					player.DropItem(0, 1);
					break;
				case 2:
					se = soundGetEgg2;
					player.DropItem(1, 1);
					break;
				case 3:
					se = soundGetEgg3;
					player.DropItem(2, 1);
					break;
				case 4:
					se = soundGetEgg4;
					player.DropItem(3, 1);
					break;
			}
		}

		switch (magicPowerEffect)
		{
			case 1:
				se2 = soundGetMagic1;
				player.DropItem(4, 1);
				break;
			case 2:
				se2 = soundGetMagic2;
				player.DropItem(4, 3);
				break;
			case 3:
				se2 = soundGetMagic3;
				player.DropItem(4, 5);
				break;
		}

		if( se != null )
			AudioManager.Instance.PlaySE(se, 0f);
		if( se2 != null )
			AudioManager.Instance.PlaySE(se2, 0f);
	}

	public void OnTrickSucceeded()
	{
		// Sent to the server as trickCnt.
		this.trickCount++;
	}
		
	/// <summary>
	/// ポーズ
	/// </summary>
	public void OnPause()
	{
		// Acts only in active play. It freezes time with timeScale 0, pauses audio and actor
		// control, then opens the pause dialog. Every answer except retire and the debug win and
		// lose resumes through Unpause; the tutorial answer first shows the tutorial again.
		if (phase == PHASE.PLAY && !pause)
		{
			Efx_node.SetActive (false);

			pause = true;
			Time.timeScale = 0f;
			AudioManager.Instance.PauseBGM(true);
			AudioManager.Instance.PauseSE(true);

			player.enableControl = false;
			if (currentEnemy != null) currentEnemy.enableControl = false;

			InGamePause dialog = MenuPopup.Instance.AddChild<InGamePause>(null, this.prefabInGamePause);
			if (dialog != null)
			{
				dialog.Show(winMagicPower, this.winEgg, isTutorial, delegate(int ret)
				{
					switch ((InGamePause.RESULT)ret)
					{
						case InGamePause.RESULT.RETIRE:
							this.OnRetire();
							break;
						case InGamePause.RESULT.TUTORIAL:
							tutrial.SetData(this.tutorialInfo, delegate ()
							{
								Unpause();
							});
							break;
						case InGamePause.RESULT.DEBUG_WIN:
							OnQuestClear();
							break;
						case InGamePause.RESULT.DEBUG_LOSE:
							OnGameOver();
							break;
						default:
							this.Unpause();
							break;
					}
				});
			}
		}
	}

	/// <summary>
	/// ゲームポーズの解除を開始する
	/// </summary>
	private void Unpause()
	{
		// pause stays true and timeScale stays 0 until the PLAY case has seen this countdown
		// object for three real seconds.
		unpauseStartTime = Time.realtimeSinceStartup;
		inGamePauseCount = Utility.Instantiate<InGamePauseCount>(prefabInGamePauseCount, MenuPopup.Instance.gameObject);
	}

	/// <summary>
	/// クエストクリア
	/// </summary>
	public void OnQuestClear()
	{
		// timeScale goes back to 1 because the debug win can arrive from the pause dialog while
		// time is frozen.
		inGameUI.FrameOut();
		Efx_node.SetActive (false);
		Time.timeScale = 1f;
		player.enableControl = false;
		if (currentEnemy != null) currentEnemy.enableControl = false;
		AudioManager.Instance.StopBGM();

		if(mstQuest.clearConditionType == mstQuest.CLEAR_CONDITION_TYPE.DEFEAT_BOSS)
		{
			AudioManager.Instance.PlayJingle(jingleWin_Boss, 1f);
		}
		else
		{
			AudioManager.Instance.PlayJingle(jingleWin, 1f);
		}

		phase = PHASE.RESULT;
		phaseWait = WAIT_WIN;
		// RESULT starts after WAIT_WIN seconds. The old reply is cleared so RESULT waits for this
		// run's answer.
		endRunGameResponse = null;

		// Only runs with a server transaction send a result. With id 0, RESULT opens the dialog
		// without a reply.
		if( GameData.Instance.gameTransactionId != 0 && mstQuest != null )
		{
			SendResult(0);
		}

		player.DoWin();
		if (currentEnemy != null) currentEnemy.DoLose();
	}

	/// <summary>
	/// アイテム取得情報
	/// </summary>
	class StageItemGetInfo { public int itemId; public int count; };
	/// <summary>
	/// One entry per stage item id, reported by SendResult as stageItemIdList.
	/// </summary>
	private List<StageItemGetInfo> itemGetList = new List<StageItemGetInfo> ();

	/// <summary>
	/// An id with a running count, one entry per id, used by the boss hit, boss defeat and monster
	/// defeat lists.
	/// </summary>
	class DefeatData { public int id; public int count; }
	private List<DefeatData> BossHitList = new List<DefeatData>();
	private List<DefeatData> BossDefeatList = new List<DefeatData>(); 
	private List<DefeatData> MonsterDefeatList = new List<DefeatData>();

	/// <summary>
	/// リザルトを送信する
	/// </summary>
	private void SendResult(int retryCnt)
	{
		// Time is sent in whole milliseconds, so 83.25 s becomes 83250 with any fraction
		// truncated. winMagicPower is sent as 0 and the total goes in winTotalMagicPower.
		gameResult gameResult = new gameResult();
		gameResult.time = (int)(time * 1000);		// ミリ秒 整数で送る
		gameResult.trickCnt = trickCount;
		gameResult.maxComboCnt = comboMax;
		gameResult.touchComboCnt = touchComboCount;
		gameResult.touchAnimalCnt = animalTouchCount;
		gameResult.catchAnimalCnt = animalCatchCount;
		gameResult.winMagicPower = 0;
		gameResult.winTotalMagicPower = winMagicPower;
		gameResult.winKeyItemCnt = winKeyItemCount;
		gameResult.hitBossList = null;
		gameResult.winBossList = null;
		gameResult.winMonsterList = null;

		// The lists are created at declaration and never set to null here, so each one is sent,
		// empty when nothing happened.
		if (itemGetList != null)
		{
			gameResult.stageItemIdList = new List<gameResult.stageItem> ();
			foreach (StageItemGetInfo item in itemGetList)
			{
				gameResult.stageItem itm = new gameResult.stageItem();
				itm.stageItemId = item.itemId;
				itm.cnt = item.count;
				gameResult.stageItemIdList.Add(itm);
			}
		}

		if (BossHitList != null)
		{
			gameResult.hitBossList = new List<gameResult.hitBoss>();
			foreach (DefeatData item in BossHitList)
			{
				gameResult.hitBoss itm = new gameResult.hitBoss();
				itm.bossId = item.id;
				itm.cnt = item.count;
				gameResult.hitBossList.Add(itm);
			}
		}
		if (BossDefeatList != null)
		{
			gameResult.winBossList = new List<gameResult.winBoss>();
			foreach (DefeatData item in BossDefeatList)
			{
				gameResult.winBoss itm = new gameResult.winBoss();
				itm.bossId = item.id;
				itm.cnt = item.count;
				gameResult.winBossList.Add(itm);
			}
		}
		if (MonsterDefeatList != null)
		{
			gameResult.winMonsterList = new List<gameResult.winMonster>();
			foreach (DefeatData item in MonsterDefeatList)
			{
				gameResult.winMonster itm = new gameResult.winMonster();
				itm.monsterId = item.id;
				itm.cnt = item.count;
				gameResult.winMonsterList.Add(itm);
			}
		}

		// リザルトを本体に送信
		if( Client.Instance.EndRunGame(retryCnt > 0, GameData.Instance.gameTransactionId, gameResult , delegate(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
			{
				// The indicator is hidden on any reply. A success stores the reply, which unblocks
				// RESULT, and saves openStageId. A failure shows the API error dialog, and OK
				// resends with retryCnt + 1, so the first argument becomes true.
				Indicator.Hide();
				if( result == Client.RESULTTYPE.SUCCESS )
				{
					zenlara.protocol.endRunGame res = (zenlara.protocol.endRunGame)protocol;
					if( res != null )
					{
						endRunGameResponse = res.endRunGameResponse;
					}
					GameData.Instance.openStageId = endRunGameResponse.openStageId; // 進められたStageIdを保存
				}
				else
				{
					MenuPopup.Instance.ShowAPIErrorDialog (result, protocol, delegate(int ret) {
						if (ret == (int)MenuPopup.RESULT.OK) {
							// リトライ
							SendResult(retryCnt + 1);
						}
					});
				}
			}
		) == true)
		{
			// The indicator is shown only when EndRunGame accepted the request.
			Indicator.Show(false);
		}
	}

	/// <summary>
	/// リザルト画面表示
	/// </summary>
	public void showResult()
	{
		// RESULT calls this. Setting HALT at the end stops Update from calling it again, and the
		// dialog's close callback moves on to FRIEND or to Exit.
		AudioManager.Instance.PlayBGM(bgmResult);

		// リザルトを表示する
		inGameResult.SetData(mstQuest.questName, endRunGameResponse,
			delegate()
			{
				// The friend dialog is used only when a partner was selected and the server
				// response allows a request; without a response (no server session) it is skipped.
				if( GameData.Instance.selectedPartner != null && endRunGameResponse != null && endRunGameResponse.canApplyFriend )
				{
					inGameFriend.SetData( GameData.Instance.selectedPartner,
						delegate()
						{
							Exit();
						}
					);
					phase = PHASE.FRIEND;
				}
				else
				{
					Exit();
				}
			}
		);
		inGameResult.Show(true);
		phase = PHASE.HALT;
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public void OnGameOver()
	{
		// timeScale is restored because a debug lose can come from the pause dialog. GAMEOVER has
		// no Update step, so the phase changes again only through calls such as ShowContinueConf
		// or Exit.
		Time.timeScale = 1f;
		Efx_node.SetActive (false);
		inGameUI.FrameOut();
		inGameGameOver.Show(true);
		AudioManager.Instance.StopSE();
		AudioManager.Instance.PauseBGM(true);
		AudioManager.Instance.PlayJingle(jingleLose, 1f);
		player.DoLose();
		player.enableControl = false;
		if (currentEnemy != null)
		{
			currentEnemy.enableControl = false;
			currentEnemy.DoWin();
		}
		phase = PHASE.GAMEOVER;
	}

	/// <summary>
	/// リタイヤ
	/// </summary>
	public void OnRetire()
	{
		// With a transaction, the retire must succeed on the server before Exit. Without one, the
		// run exits at once.
		AudioManager.Instance.StopBGM();
		AudioManager.Instance.StopSE();

		if( GameData.Instance.gameTransactionId != 0 )
		{
			SendRetire();
		}
		else
		{
			Exit();
		}
	}

	/// <summary>
	/// リタイヤを送信する
	/// </summary>
	private void SendRetire()
	{
		// On an error, OK resends the same retire, as often as it is chosen. Exit runs only after
		// a successful reply.
		if( Client.Instance.RetireRunGame( GameData.Instance.gameTransactionId, delegate(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
			    {
				    Indicator.Hide();
				    if( result == Client.RESULTTYPE.SUCCESS )
				    {
				        Exit();
				    }
				    else
				    {
						MenuPopup.Instance.ShowAPIErrorDialog (result, protocol, delegate(int ret) {
							if (ret == (int)MenuPopup.RESULT.OK) {
								SendRetire();
							}
						});
					}
			    }
		   ) == true )
		{
			Indicator.Show(false);
		}
	}

	/// <summary>
	/// コンティニューダイアログ表示
	/// </summary>
	public void ShowContinueConf()
	{
		// Without quest data no continue is offered and the run goes to game over. An open dialog
		// blocks a second one.
		if (mstQuest != null)
		{
			if (inGameContinueConf == null)
			{
				inGameContinueConf = MenuPopup.Instance.AddChild<InGameContinueConf>(null, this.prefabInGameContinueConf);
				if (inGameContinueConf != null)
				{
					AudioManager.Instance.PlaySE(soundContinueDialog, 0f);
					player.enableControl = false;
					if (currentEnemy != null) currentEnemy.enableControl = false;
					inGameContinueConf.Show (mstQuest.useContinueMagicCrystal, delegate(int ret)
						{
							// Yes restores the player, refills timeLimit from clearTimeLimit,
							// starts the three-second countdown and returns to PLAY. No leaves
							// through Exit.
							if (ret == (int)MenuPopup.RESULT.OK)
							{
								// はい
								player.OnContinue();
								timeLimit = mstQuest.clearTimeLimit;
								unpauseStartTime = Time.realtimeSinceStartup;
								inGamePauseCount = Utility.Instantiate<InGamePauseCount>(prefabInGamePauseCount, MenuPopup.Instance.gameObject);
								inGameGameOver.Show(false);
								phase = PHASE.PLAY;
							} 
							else
							{
								// いいえ
								Exit();
							}
							// Cleared after either answer so that a later call can open a new
							// dialog.
							inGameContinueConf = null;
						}
					);
				}
			}
		}
		else
		{
			OnGameOver();
		}
	}

	/// <summary>
	/// メニューへ戻る
	/// </summary>
	public void Exit()
	{
		// The phase guard means repeated calls start only one scene load, while the effects node
		// is switched off on every call.
		Efx_node.SetActive (false);
		if (phase != PHASE.EXIT)
		{
			phase = PHASE.EXIT;
			phaseWait = 0f;
			AudioManager.Instance.PlayButtonSE();
			StartScreen.SetText("NOW LOADING...");
			StartScreen.CloseAndLoad(Main.SCENE.MENU);
		}
	}

	/// <summary>
	/// Real-time stamp set by Unpause and by an accepted continue, and compared against
	/// realtimeSinceStartup in PLAY.
	/// </summary>
	private float unpauseStartTime;

	/// <summary>
	/// Copies attack and damage from the first monsterList entry with this id and returns true.
	/// Otherwise it leaves the refs untouched and returns false.
	/// </summary>
	public bool GetMonsterStatus(int monsterId, ref int attack, ref int damage)
	{
		if (quest != null && quest.monsterList != null)
		{
			QuestInfo.MonsterInfo monster = quest.monsterList.Find(delegate(QuestInfo.MonsterInfo o)
				{
					return o.monsterId == monsterId;
				});

			if (monster != null)
			{
				attack = monster.attack;
				damage = monster.damage;
				return true;
			}
		}
		return false;

	}

	/// <summary>
	/// True only for DEFEAT_MONSTER quests whose clearParam2 is this id, the same test
	/// OnDefeatMonster uses for progress.
	/// </summary>
	public bool isTarget(int monsterId)
	{
		if( this.mstQuest != null )
		{
			return ( this.mstQuest.clearConditionType == mstQuest.CLEAR_CONDITION_TYPE.DEFEAT_MONSTER && this.mstQuest.clearParam2 == monsterId );
		}
		return false;
	}

	/// <summary>
	/// The same lookup as GetMonsterStatus, keyed by prefab name with string.Equals, which is
	/// ordinal and case-sensitive.
	/// </summary>
	public bool GetBlockerStatus(string prefabName, ref int attack, ref int damage)
	{
		if (quest != null && quest.blockerList != null)
		{
			QuestInfo.BlockerInfo b = quest.blockerList.Find(delegate(QuestInfo.BlockerInfo o)
				{
					return o.prefabName.Equals(prefabName);
				});

			if (b != null)
			{
				attack = b.attack;
				damage = b.damage;
				return true;
			}
		}
		return false;

	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using PHASE = GameSceneController.PHASE;

// The in-game run (J41-J48): started as the game starts it, played through TouchInput, with the
// contacts the engine's physics would report delivered through the colliders' events.
public class RunTests : GameTest
{
	const string Main1 = "100000001", Friend2 = "100000002";

	// J41/J43/J48: the title starts quest 1's tutorial run; three touches catch the animal, the result
	// shows the server's score, OK goes back to the menu, and the next login knows the clear.
	[Fact]
	public void Quest1TutorialRunCatchesTheAnimalAndClears()
	{
		FirstRun();
		var phases = new List<PHASE>();
		Until(() => Watch(phases) && Game != null && Game.phase == PHASE.HALT && Game.tutrial.gameObject.activeSelf);
		GameSceneController game = Game;
		JsonObject begin = Request("beginRunGame");
		Assert.Equal(1, begin.I("questId"));
		Assert.Equal(1001, begin.L("characterSerialNo"));
		Assert.Equal("動物を捕まえろ", game.inGameUI.textClearCondition.text);
		Assert.True(game.tutrial.hintSwitchPlayer.activeSelf);

		game.tutrial.OnOK();
		for (int touch = 1; touch <= 3; touch++) {
			Until(() => Watch(phases) && game.isInPlay && game.GetDistanceType() == DISTANCE_TYPE.TOUCH && !game.animal.bEscaping);
			Contact(Body(game.player, "Touch"), game.animal.charactor.GetComponent<Collider>());
			Host.Frame();
			Assert.Equal(touch + " / 3", game.inGameUI.text_target.text);
		}
		// The result counts up to the server's score, then offers OK.
		Until(() => Watch(phases) && game.inGameResult.gameObject.activeSelf && game.inGameResult.text_score.text != "0");
		JsonObject scored = Ended();
		Assert.NotEqual(scored.I("score").ToString("#,0"), game.inGameResult.text_score.text);
		Assert.False(game.inGameResult.buttonOK.gameObject.activeSelf);
		Until(() => Watch(phases) && game.inGameResult.buttonOK.gameObject.activeInHierarchy);

		JsonObject result = (JsonObject)Request("endRunGame")["gameResult"];
		Assert.Equal(2, result.I("touchAnimalCnt"));
		Assert.Equal(1, result.I("catchAnimalCnt"));
		Assert.Equal(10 + 10 + 50, result.I("winTotalMagicPower"));
		Assert.True(result.I("time") > 0);
		Assert.Equal(scored.I("score").ToString("#,0"), game.inGameResult.text_score.text);
		Assert.Equal(scored.I("winExp").ToString("#,0"), game.inGameResult.text_exp.text);
		// The tutorial dialog halts the phases until it is closed; the result screen halts them too.
		Assert.Equal(new[] { PHASE.INITIALIZE_SYSTEM, PHASE.INITIALIZE_QUEST, PHASE.INTRO, PHASE.TUTORIAL, PHASE.HALT,
			PHASE.START, PHASE.PLAY, PHASE.RESULT, PHASE.HALT }, phases.ToArray());

		game.inGameResult.OnOK();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(PHASE.EXIT, game.phase);

		// The next login: quest 1 now counts one clear, so the title goes to the menu.
		Host.LoadScene("title");
		Until(() => Find<Title>() != null && !StartScreen.Instance.IsClose());
		Find<Title>().OnTouchStart();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(2, Sent("login"));
		Assert.Equal(1, GameData.Instance._userInfo.userStageQuestList.FindById(1).clearCnt);
	}

	// J44/J48: the boss quest with a partner who is not yet a friend. A seed sent back by a tackle hits
	// the boss, which is stunned; touching it plays the defeat and clears the quest. The rank goes up,
	// and the partner can be applied to as a friend before the menu.
	[Fact]
	public void BossRunIsWonThenRankUpAndFriendApplication()
	{
		Prepare(u => {
			OpenQuest(u, 4, 2, 2);
			u["userData"]["exp"] = 800;		// rank 10 needs 1000; the boss gives 300
			u.A("friends").Clear();
		});
		Prepare(u => u.A("friends").Clear(), Friend2);
		GameSceneController game = StartRun(4, Friend2);
		Boss_910000 boss = (Boss_910000)game.boss;
		Assert.Same(boss, game.currentEnemy);
		Assert.True(game.cameraControl.isBossBattle);
		Assert.Equal(1f, game.player.limitRight);

		// The boss throws seeds from the middle lane; a tackle sends one back.
		Until(() => Find<Boss_910000_Attack_Seed>() != null);
		Tap();
		Collider tackle = game.player.collisionAttackForward[game.player.currentPlayer];
		Until(() => tackle.enabled);
		Contact(tackle, Find<Boss_910000_Attack_Seed>().GetComponent<Collider>());
		Until(() => boss.actionType == Boss_910000.ACTON_TYPE.STUN);

		Contact(Body(game.player, "Touch"), boss.charactor.GetComponent<Collider>());
		Assert.Equal(PHASE.DEMO, game.phase);
		Until(() => Sent("endRunGame") > 0);
		JsonObject result = (JsonObject)Request("endRunGame")["gameResult"];
		Assert.Equal(1, result["hitBossList"][0].I("cnt"));
		Assert.Equal(910000, result["winBossList"][0].I("bossId"));
		Assert.Equal(30 + 300, result.I("winTotalMagicPower"));

		InGameRankup rankup = null;
		Until(() => (rankup = Find<InGameRankup>()) != null);
		Assert.Equal("10", rankup.textBeforeRank.text);
		Assert.Equal("11", rankup.textAfterRank.text);
		rankup.OnOK();
		Until(() => game.inGameResult.buttonOK.gameObject.activeInHierarchy);
		Assert.Equal(Ended().I("score").ToString("#,0"), game.inGameResult.text_score.text);

		game.inGameResult.OnOK();
		Host.Frame();
		Assert.Equal(PHASE.FRIEND, game.phase);
		Assert.True(game.inGameFriend.gameObject.activeSelf);
		Assert.Equal("フレンドユーザー", game.inGameFriend.textPlayerName.text);
		game.inGameFriend.OnApplicate();
		Until(() => !game.inGameFriend.buttonApplicate.gameObject.activeSelf);
		Assert.Equal(Friend2, Request("applyFriend").S("targetUserId"));
		Assert.Contains(Main1, User(Friend2).A("applications").Select(n => n.GetValue<string>()));
		game.inGameFriend.OnOK();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(11, User(Main1)["userData"].I("rank"));
	}

	// J42/J45: course objects. A jump or slide inside a trick area counts a trick when the area is
	// left; a jump event makes the runner jump with the event's power.
	[Fact]
	public void TrickAreaAndJumpEvent()
	{
		FirstRun();
		Until(() => Game != null && Game.phase == PHASE.HALT);
		GameSceneController game = Game;
		game.tutrial.OnOK();
		Until(() => game.isInPlay);
		Collider hit = Body(game.player, "Hit");
		Collider trickArea = game.quest.transform.Find("Course/TrickArea").GetComponent<Collider>();
		Contact(hit, trickArea);
		FlickUp();
		Host.Frame();
		Leave(hit, trickArea);
		Assert.Equal(1, game.trickCount);

		PlayerAction body = game.player.currentPlayerAction;
		Until(() => !body.IsJumping());
		MapEvent jump = game.quest.transform.Find("Course/JumpEvent").GetComponent<MapEvent>();
		Send(jump, "OnTriggerEnter", hit);
		Host.Frame();
		// The event's power (7), less one step of gravity.
		Assert.InRange(body.GetComponent<Rigidbody>().velocity.y, 6.5f, 7f);
		Assert.True(body.IsJumping());
	}

	// J42: the magic button casts the character's magic once its gauge is full; the shield (510000)
	// takes the next rock, and the rock after that costs the runner its speed (Configration's table).
	[Fact]
	public void MagicShieldTakesOneHit()
	{
		GameSceneController game = StartRun(2);
		Player player = game.player;
		Until(() => player.magicGuageP0 >= player.magicMaxP0);
		game.inGameUI.OnMagic();
		Assert.True(player.playerParameters[0].isMagicShieldActive());
		Assert.Equal(0f, player.playerParameters[0].magic_now);

		Collider hit = Body(player, "Hit");
		float speed = player.speed;
		Contact(hit, game.quest.transform.Find("Course/Rock0").GetComponent<Collider>());
		Assert.False(player.playerParameters[0].isMagicShieldActive());
		Assert.Equal(speed, player.speed);
		Contact(hit, game.quest.transform.Find("Course/Rock1").GetComponent<Collider>());
		Assert.Equal(player.MinSpeed, player.speed);
		Assert.Equal(1f, player.invincibleTimer);
	}

	// J46: pause stops the run; continue resumes it after the 3 s countdown; retire (confirmed) sends
	// retireRunGame, which closes the run on the server, and goes back to the menu.
	[Fact]
	public void PauseThenContinueThenRetire()
	{
		GameSceneController game = StartRun(2);
		Host.RunFrames(10);
		game.inGameUI.OnPause();
		InGamePause pause = Find<InGamePause>();
		Assert.True(game.isPausing);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("森の追いかけっこ", pause.text_name.text);
		float mileage = game.player.GetMileage();
		Host.RunFrames(50);
		Assert.Equal(mileage, game.player.GetMileage());

		pause.OnContinue();
		Host.RunFrames(100);
		Assert.True(game.isPausing);
		Until(() => !game.isPausing, 60);
		Assert.Equal(1f, Time.timeScale);
		Host.RunFrames(10);
		Assert.True(game.player.GetMileage() > mileage);

		// Retire leaves while the run is still paused (timeScale 0): the curtain runs on unscaled time.
		game.inGameUI.OnPause();
		Find<InGamePause>().OnRetire();
		Find<DialogOKCancel>().OnOK();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(GameData.Instance.gameTransactionId, Request("retireRunGame").L("gameTransactionId"));
		lock (server.Sync) Assert.Equal("retired", server.Runs.Last().S("status"));
	}

	// J47 and the distance rule: a runner out of stamina falls behind the animal; past the game-over
	// distance the run is lost. Continue spends the quest's magic crystals on the server and the
	// runner comes back, boosted, after the countdown.
	[Fact]
	public void DistanceGameOverThenContinue()
	{
		GameSceneController game = StartRun(2);
		Configration config = game.GetComponent<Configration>();
		// Holding the screen boosts the runner (auto-magic 410000) and burns stamina twice as fast.
		TouchInput input = Find<TouchInput>();
		PointerEventData hold = Pointer();
		input.OnPointerDown(hold);
		Until(() => game.player.activeAutoMagic410000);
		Until(() => game.phase == PHASE.GAMEOVER, 6000);
		input.OnPointerUp(hold);
		Assert.True(game.GetDistance() >= config.distanceGameover);
		Assert.Equal(0f, game.player.staminaGuageP0);
		Assert.True(game.inGameGameOver.gameObject.activeSelf);

		InGameContinueConf conf = null;
		Until(() => (conf = Find<InGameContinueConf>()) != null);
		Assert.Equal("100", conf.textCurrentMagicCrystal.text);
		Assert.Equal("95", conf.textAfterMagicCrystal.text);
		conf.OnContinue();
		Until(() => Sent("continueRunGame") == 1 && Find<InGameContinueConf>() == null);
		Assert.Equal(GameData.Instance.gameTransactionId, Request("continueRunGame").L("gameTransactionId"));
		Assert.Equal(95, User(Main1)["userData"].I("magicCrystal"));
		Assert.Equal(95, GameData.Instance._userData.magicCrystal);
		Assert.Equal(PHASE.PLAY, game.phase);
		Assert.False(game.inGameGameOver.gameObject.activeSelf);

		Until(() => game.player.enableControl);
		Assert.True(game.player.isContinueRecovering);
		float behind = game.GetDistance();
		Until(() => !game.player.isContinueRecovering);
		Assert.True(game.GetDistance() < behind);
		Assert.Equal(PHASE.PLAY, game.phase);
	}

	// The time-limit rule, and continue refused without magic crystals: the dialog offers the shop and
	// sends nothing; giving up leaves for the menu.
	[Fact]
	public void TimeLimitGameOverAndNoContinueWithoutCrystals()
	{
		Prepare(u => { u["userData"]["magicCrystal"] = 3; u["userData"]["paidMagicCrystal"] = 0; });
		GameSceneController game = StartRun(3);
		float start = Time.time;
		Until(() => game.phase == PHASE.GAMEOVER, 10000);
		Assert.Equal("00:00.000", game.inGameUI.text_time.text);
		Assert.InRange(Time.time - start, 179.9f, 180.1f);

		InGameContinueConf conf = null;
		Until(() => (conf = Find<InGameContinueConf>()) != null);
		Assert.Equal("0", conf.textAfterMagicCrystal.text);
		Assert.Equal(Color.red, conf.textAfterMagicCrystal.color);
		conf.OnContinue();
		DialogOKCancel shop = Find<DialogOKCancel>();
		Assert.Contains("魔水晶が不足しています", shop.text.text);
		shop.OnCancel();
		Host.RunFrames(10);
		Assert.Equal(0, Sent("continueRunGame"));
		Assert.Equal(PHASE.GAMEOVER, game.phase);

		conf.OnRetire();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(3, User(Main1)["userData"].I("magicCrystal"));
	}

	// J17: a quest cleared by play makes the daily "clear once" mission receivable. The mission screen
	// (its help on the first visit) lists it; receiving pays its crystals, on the server and in the
	// header, and it then shows as received.
	[Fact]
	public void ClearedQuestMakesTheDailyMissionReceivable()
	{
		GameSceneController game = StartRun(1);
		for (int touch = 1; touch <= 3; touch++) {
			Until(() => game.isInPlay && game.GetDistanceType() == DISTANCE_TYPE.TOUCH && !game.animal.bEscaping);
			Contact(Body(game.player, "Touch"), game.animal.charactor.GetComponent<Collider>());
			Host.Frame();
		}
		Until(() => game.inGameResult.buttonOK.gameObject.activeInHierarchy);
		game.inGameResult.OnOK();
		Until(() => Find<MenuSceneController>() != null && Find<MenuSceneController>().activeScene == MenuSceneController.SCENE.HOME);

		MenuPopup.Instance.ShowMission();
		Until(() => Sent("getMissionInfo") == 1 && !Indicator.Instance.show);
		Assert.Contains("http://help.example/app/zenlara/view/help/mission.html", Host.openedURLs);
		Mission screen = Find<Mission>();
		MissionItem[] daily = screen.gridDaily.GetComponentsInChildren<MissionItem>();
		Assert.Equal(new[] { "クエストを1回クリア", "クエストを3回クリア" }, daily.Select(m => m.textName.text));
		Assert.Equal(new[] { "1 / 1", "1 / 3" }, daily.Select(m => m.textProgress.text));
		Assert.Equal("本日23:59まで", daily[0].textLimit.text);
		Assert.True(daily[0].buttonReceive.activeSelf);
		Assert.False(daily[1].buttonReceive.activeSelf);

		int crystal = GameData.Instance._userData.crystal;
		daily[0].OnReceive();
		Until(() => Sent("receiveMissionReward") == 1 && !Indicator.Instance.show);
		Host.Frame();
		daily = screen.gridDaily.GetComponentsInChildren<MissionItem>();
		Assert.False(daily[0].buttonReceive.activeSelf);
		Assert.True(daily[0].iconDone.activeSelf);
		Assert.Equal((crystal + 50).ToString("#,0"), Find<MenuHeader>().textCrystal.text);
		lock (server.Sync) Assert.Equal(crystal + 50, UserData().I("crystal"));
		screen.OnClose();
		Assert.Null(Find<Mission>());
		NoErrors();
	}

	// ---- starting a run ----

	GameSceneController Game { get { return Find<GameSceneController>(); } }

	// A user who has not cleared quest 1 yet taps the title: the title starts the tutorial run.
	void FirstRun()
	{
		Prepare(u => Quest(u, 1)["clearCnt"] = 0);
		Device();
		Boot().OnTouchStart();
	}

	// ---- the server's state ----

	static JsonObject Quest(JsonObject user, int questId)
	{
		return user.A("userStageQuestList").Find("questId", questId);
	}

	static void OpenQuest(JsonObject user, int questId, int stageId, int areaId)
	{
		user.A("userStageQuestList").Add(new JsonObject {
			["questId"] = questId, ["highScore"] = 0, ["clearCnt"] = 0, ["playCnt"] = 0, ["isGotDropReward1"] = false,
			["isGotDropReward2"] = false, ["isGotDropReward3"] = false, ["isGotCompleteReward"] = false,
		});
		user.A("userStageList").Add(new JsonObject { ["stageId"] = stageId });
		user.A("userAreaList").Add(new JsonObject { ["areaId"] = areaId });
	}

	// The score the server gave the last ended run.
	JsonObject Ended()
	{
		lock (server.Sync) return (JsonObject)server.Runs.Last(r => r.S("status") == "ended")["result"];
	}

	// ---- playing ----

	static bool Watch(List<PHASE> phases)
	{
		GameSceneController game = Find<GameSceneController>();
		if (game != null && Host.loadedScene == "game" && (phases.Count == 0 || phases[phases.Count - 1] != game.phase))
			phases.Add(game.phase);
		return true;
	}

	// A trigger of the runner's current body (Hit, AttackForward, Touch, ...).
	static Collider Body(Player player, string name)
	{
		return player.chr_customize[player.currentPlayer].transform.Find(name + player.currentPlayer).GetComponent<Collider>();
	}

	// What the engine reports when two colliders meet: the trigger's events, if it is enabled.
	static void Contact(Collider mine, Collider other)
	{
		Assert.True(mine.enabled);
		mine.GetComponent<ColliderEventHandler>().onTriggerEnter.Invoke(other);
	}

	// A trigger message the engine sends to a behaviour on the collider's object (MapEvent, gimmicks).
	static void Send(MonoBehaviour target, string message, Collider other)
	{
		target.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
			| System.Reflection.BindingFlags.NonPublic).Invoke(target, new object[] { other });
	}

	static void Leave(Collider mine, Collider other)
	{
		mine.GetComponent<ColliderEventHandler>().onTriggerExit.Invoke(other);
	}

	static PointerEventData Pointer()
	{
		return new PointerEventData(null) { pointerId = 1, position = new Vector2(360f, 640f) };
	}

	static void Tap()
	{
		TouchInput input = Find<TouchInput>();
		PointerEventData e = Pointer();
		input.OnPointerDown(e);
		input.OnPointerUp(e);
	}
}

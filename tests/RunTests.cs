using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using PHASE = GameSceneController.PHASE;

// The in-game run (J41-J48): started as the game starts it, played through TouchInput and the
// device's steering axis; the runner meets what lies on its way through the engine's contacts.
public class RunTests : GameTest
{
	const string Main1 = "100000001", Friend2 = "100000002";

	// J41/J43/J48: the title starts quest 1's tutorial run; steering into the animal's lane, three touches
	// catch it, the result shows the server's score, OK goes back to the menu, and the next login knows
	// the clear.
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
			Steer(() => Lane(game.animal.charactor), () => Watch(phases) && game.inGameUI.text_target.text == touch + " / 3");
			Assert.True(game.GetDistance() < game.GetComponent<Configration>().distanceTouch);
		}
		// The clear stops the quest's music, its intro too, for the win jingle.
		Until(() => Watch(phases) && game.phase == PHASE.RESULT);
		Assert.DoesNotContain(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip == AudioManager.Instance.FindBGM("RQ_BGM_001").introClip);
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
		// Beside OK, the score detail shows the server's bonuses.
		Assert.True(game.inGameResult.buttonScore.gameObject.activeInHierarchy);
		game.inGameResult.OnScoreDetail();
		InGameScore detail = Find<InGameScore>();
		Assert.Equal(scored.I("touchBonus").ToString("#,0"), detail.textTouchBonus.text);
		detail.OnOK();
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

		// The boss throws seeds from the middle lane; a tackle in the seed's lane just before it sends
		// it back.
		Boss_910000_Attack_Seed seed = null;
		Until(() => (seed = Find<Boss_910000_Attack_Seed>()) != null);
		Steer(() => Lane(seed), () => Ahead(seed) < 3f);
		Tap();
		Until(() => boss.actionType == Boss_910000.ACTON_TYPE.STUN);

		Steer(() => Lane(boss.charactor), () => game.phase == PHASE.DEMO);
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

	// J48 without a server session: the event scene loads the run (no beginRunGame, so transaction id
	// 0) with a partner chosen; the clear sends no result, and OK on the result goes back to the menu.
	[Fact]
	public void RunWithoutTransactionLeavesFromTheResult()
	{
		Menu();
		GameData data = GameData.Instance;
		data.selectedQuest = MasterData.Instance.mstQuestList.FindByQuestId(1);
		data.selectedCharactor = data._userInfo.userCharacterList.FindBySerialNo(data._userData.characterSerialNo);
		data.selectedPartner = data._userInfo.stagePartnerList.Find(p => p.partnerUserId == Friend2);
		Scenes.eventScripts = new[] { "<LOADLEVEL=GAME>" };
		Host.LoadScene("event");
		Until(() => Game != null && Game.phase == PHASE.PLAY);
		GameSceneController game = Game;
		Steer(() => Lane(game.animal.charactor), () => game.winCount == 3);
		Until(() => game.inGameResult.buttonOK.gameObject.activeInHierarchy);
		Assert.Equal(0, Sent("endRunGame"));
		game.inGameResult.OnOK();
		Until(() => Host.loadedScene == "menu");
	}

	// J42/J45: course events on quest 2. The animal jumps as it crosses its jump line; a jump inside
	// a trick area counts a trick when the area is left; a jump event makes the runner jump with the
	// event's power.
	[Fact]
	public void TrickAreaAndJumpEvents()
	{
		GameSceneController game = StartRun(2);
		Transform course = game.quest.transform.Find("Course");
		Rigidbody animal = game.animal.charactor.GetComponent<Rigidbody>();
		Until(() => animal.velocity.y > 0f);
		Assert.Equal(course.Find("AnimalJump").GetComponent<CourseEventAnimalJump>().jumpPower, animal.velocity.y);
		Assert.InRange(game.animal.GetMileage(), 60f, 61f);
		// Steps later it still rises: in the air, not landed.
		Host.RunFrames(5);
		Assert.True(game.animal.charactor.IsJumping());
		Assert.False(game.animal.charactor.IsOnGround());

		Until(() => Ahead(course.Find("TrickArea")) < 0f);
		FlickUp();
		Host.Frame();
		Assert.Equal(0, game.trickCount);
		Until(() => game.trickCount == 1);
		Assert.InRange(Ahead(course.Find("TrickArea")), -11f, -10f);

		PlayerAction body = game.player.currentPlayerAction;
		Until(() => !body.IsJumping());
		Until(() => body.IsJumping());
		Assert.InRange(Ahead(course.Find("JumpEvent")), 0f, 3.5f);
		Host.Frame();
		// The event's power (7), less one step of gravity.
		Assert.InRange(body.GetComponent<Rigidbody>().velocity.y, 6.5f, 7f);
	}

	// J42: the magic button casts the character's magic once its gauge is full; the shield (510000)
	// takes the next rock, and the rock after that (placed or thrown by the animal) costs the runner its
	// speed (Configration's table).
	[Fact]
	public void MagicShieldTakesOneHit()
	{
		GameSceneController game = StartRun(2);
		Player player = game.player;
		// Cast as the runner nears the rocks that lie in its lane.
		Transform rock0 = game.quest.transform.Find("Course/Rock0");
		Until(() => player.magicGuageP0 >= player.magicMaxP0 && Ahead(rock0) < 10f);
		game.inGameUI.OnMagic();
		Assert.True(player.playerParameters[0].isMagicShieldActive());
		Assert.Equal(0f, player.playerParameters[0].magic_now);

		float speed = player.speed;
		Until(() => !player.playerParameters[0].isMagicShieldActive());
		Assert.InRange(Ahead(rock0), 0f, 1f);
		Assert.True(player.speed >= speed);
		Until(() => player.invincibleTimer > 0f);
		Assert.InRange(player.speed, player.MinSpeed, player.MinSpeed + 0.1f);
	}

	// J43: quest 2's animal throws at its action times. A rock lands ahead of the runner in its lane: a
	// runner who steers aside passes it, one who stays in that lane is hit. An item (710003, magic) lands
	// ahead of the animal and is picked up by running into it.
	[Fact]
	public void ChaseAnimalThrowsRocksAndItems()
	{
		GameSceneController game = StartRun(2);
		Player player = game.player;
		Transform thrown = GameObject.Find("bulletCloningNode").transform;
		BlockerBase rock = null;
		Until(() => (rock = thrown.GetComponentInChildren<BlockerBase>()) != null);
		Assert.InRange(Lane(rock), -0.5f, 0.5f);
		Assert.InRange(Ahead(rock), 3f, 10f);
		float aside = Lane(rock) + 2f;
		Steer(() => aside, () => Ahead(rock) < -2f);
		Assert.Equal(0f, player.invincibleTimer);

		BlockerBase next = null;
		Until(() => (next = thrown.GetComponentsInChildren<BlockerBase>().FirstOrDefault(b => Ahead(b) > 0f)) != null);
		Steer(() => Lane(next), () => player.invincibleTimer > 0f);
		Assert.InRange(Ahead(next), 0f, 1f);

		ObjectBase item = null;
		Until(() => (item = thrown.GetComponentsInChildren<ObjectBase>().FirstOrDefault(o => o.id == 710003 && Ahead(o) > 0f)) != null);
		Steer(() => Lane(item), () => game.winMagicPower > 0);
		Assert.Equal(10, game.winMagicPower);
		Assert.InRange(Ahead(item), -1f, 1f);
	}

	// J43: on the last course before the quest's target (here a quest of one catch) the animal acts
	// from its last-course table: given one that throws only items, no rock comes.
	[Fact]
	public void LastCourseAnimalActsFromItsLastTable()
	{
		lock (server.Sync) server.Master.A("mstQuestList").Find("questId", 2)["clearParam1"] = 1;
		StartRun(2, null, course => course.transform.parent.GetComponent<QuestInfo>().prefabAnimal.animalParameter.ActionProbLastTable =
			new List<AnimalParameter.ActionProb> { new AnimalParameter.ActionProb { actionId = 25, prob = 1 } });
		Transform thrown = GameObject.Find("bulletCloningNode").transform;
		bool rock = false, item = false;
		float end = Time.time + 12f;
		Until(() => {
			rock |= thrown.GetComponentInChildren<BlockerBase>() != null;
			item |= thrown.GetComponentsInChildren<ObjectBase>().Any(o => o.id == 710003);
			return Time.time > end;
		});
		Assert.True(item);
		Assert.False(rock);
	}

	// J42: the switch button brings the partner in while the runner is on the ground, not again within
	// half a second, and not in the air.
	[Fact]
	public void SwitchButtonBringsThePartnerIn()
	{
		GameSceneController game = StartRun(3, Friend2);
		Player player = game.player;
		game.inGameUI.OnSwitchPlayer();
		Assert.Equal(1, player.currentPlayer);
		Assert.Same(player.chr_customize[1].baseSkeleton.GetComponent<PlayerAction>(), player.currentPlayerAction);
		Assert.True(player.collisionHit[1].gameObject.activeInHierarchy);
		Assert.False(player.collisionHit[0].gameObject.activeInHierarchy);
		game.inGameUI.OnSwitchPlayer();
		Assert.Equal(1, player.currentPlayer);

		// Off the ground while a jump rises; back on it, the own character comes back.
		Host.RunFrames(30);
		FlickUp();
		Host.Frame();
		game.inGameUI.OnSwitchPlayer();
		Assert.Equal(1, player.currentPlayer);
		Host.RunFrames(5);
		game.inGameUI.OnSwitchPlayer();
		Assert.Equal(1, player.currentPlayer);
		Until(() => player.currentPlayerAction.IsOnGround());
		game.inGameUI.OnSwitchPlayer();
		Assert.Equal(0, player.currentPlayer);
	}

	// J42: a press held into a long tap stays one: dragging it afterwards flicks nothing, and its
	// release ends the boost.
	[Fact]
	public void LongTapThenDragStaysALongTap()
	{
		GameSceneController game = StartRun(2);
		TouchInput input = Find<TouchInput>();
		PointerEventData e = Pointer();
		input.OnPointerDown(e);
		Until(() => game.player.activeAutoMagic410000);
		input.OnBeginDrag(e);
		e.position = new Vector2(360f, 740f);
		input.OnDrag(e);
		input.OnEndDrag(e);
		input.OnPointerUp(e);
		Host.Frame();
		Assert.False(game.player.activeAutoMagic410000);
		Assert.False(game.player.currentPlayerAction.IsJumping());
	}

	// J45: quest 3's course objects act on the runner who plays through them: the speed-up pad (a dash
	// past full speed), the jump pad (a jump of its power, its floor standing in), the key items in the
	// left lane (the slimes passed by), the dirt (slower going), the slime that comes out as the runner
	// nears (a tackle beats it, counted for the quest) and the junction onto the second course.
	[Fact]
	public void CourseObjectsActOnTheRunner()
	{
		GameSceneController game = StartRun(3);
		Player player = game.player;
		Transform course = game.quest.transform.Find("Course");
		Steer(() => Lane(course.Find("SpeedUp")), () => player.speed > player.playerParameters[0].GetMaxSpeed() * 1.2f);
		Assert.InRange(Ahead(course.Find("SpeedUp")), 0f, 3.5f);

		Gimmick_Jump_0 pad = course.Find("JumpPad").GetComponent<Gimmick_Jump_0>();
		Steer(() => Lane(pad), () => pad.virtualFloor.activeSelf);
		Host.Frame();
		Assert.InRange(player.currentPlayerAction.GetComponent<Rigidbody>().velocity.y, pad.jumpPower - 0.5f, pad.jumpPower);
		Assert.True(player.currentPlayerAction.IsJumping());

		Steer(() => -4f, () => game.winKeyItemCount == 2);
		Assert.Equal(0, game.winCount);

		// In the dirt the runner covers half of what its speed would.
		Until(() => Ahead(course.Find("Dirt")) < 10f);
		float mileage = player.GetMileage(), speed = player.speed;
		Host.RunFrames(10);
		Assert.InRange((player.GetMileage() - mileage) / (speed * 10 * Host.frameTime), 0.45f, 0.55f);

		// The slime appears 40 ahead; a tap as it comes near beats it.
		ObjectGenerator spawner = course.Find("Spawner").GetComponent<ObjectGenerator>();
		Assert.Null(spawner.GetComponentInChildren<MonsterBase>());
		MonsterBase slime = null;
		Until(() => (slime = spawner.GetComponentInChildren<MonsterBase>()) != null);
		Assert.InRange(Ahead(slime), 39f, 41f);
		Steer(() => Lane(slime), () => Ahead(slime) < 3f);
		Tap();
		Until(() => game.winCount == 1);
		Assert.True(slime.isDead);

		Spline second = game.quest.transform.Find("Course2").GetComponent<Spline>();
		Until(() => player.spline == second);
		Assert.InRange(player.GetMileage(), 645f, 655f);
	}

	// J48: past the end of a monster's reward list its rewards cycle, skipping those that drop an item;
	// a skipped slot is no defeat. With the slime's rewards [drop, magic], three slimes beaten count 3.
	[Fact]
	public void SlimeRewardsCycleWithoutCountingSkippedSlots()
	{
		lock (server.Sync) server.Data.A("questRewardList").Find("questId", 3).A("rewardWinMonsterList").Find("monsterId", 920001)["rewardList"] = new JsonArray(
			new JsonObject { ["cnt"] = 1, ["magicPowerEffect"] = 1, ["dropItemEffect"] = 1, ["magicPower"] = 20 },
			new JsonObject { ["cnt"] = 2, ["magicPowerEffect"] = 1, ["dropItemEffect"] = 0, ["magicPower"] = 20 });
		GameSceneController game = StartRun(3);
		Transform course = game.quest.transform.Find("Course");
		for (int i = 0; i < 3; i++) {
			MonsterBase slime = course.Find("Slime" + i).GetComponent<MonsterBase>();
			Steer(() => Lane(slime), () => Ahead(slime) < 3f);
			Tap();
			Until(() => slime.isDead);
		}
		Assert.Equal(3 * 20, game.winMagicPower);
		Assert.Equal("3 / 5", game.inGameUI.text_target.text);
	}

	// J46: pause stops the run; continue resumes it after the 3 s countdown; retire (confirmed) sends
	// retireRunGame, which closes the run on the server, and goes back to the menu.
	[Fact]
	public void PauseThenContinueThenRetire()
	{
		GameSceneController game = StartRun(2);
		Host.RunFrames(10);
		// The start jingle still plays (the stand-in's clips never end): pausing pauses it, continuing resumes it.
		AudioSource jingle = AudioManager.Instance.GetComponents<AudioSource>().Single(s => s.isPlaying && s.clip != null && s.clip.name == "rq_jin_03");
		game.inGameUI.OnPause();
		InGamePause pause = Find<InGamePause>();
		Assert.True(game.isPausing);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("森の追いかけっこ", pause.text_name.text);
		float mileage = game.player.GetMileage();
		Host.RunFrames(50);
		Assert.Equal(mileage, game.player.GetMileage());
		Assert.False(jingle.isPlaying);
		Assert.Equal("rq_jin_03", jingle.clip.name);

		pause.OnContinue();
		Host.RunFrames(100);
		Assert.True(game.isPausing);
		Until(() => !game.isPausing, 60);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(jingle.isPlaying);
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
		Steer(() => Lane(game.animal.charactor), () => game.winCount == 3);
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

	// Where something lies from the runner: sideways, and ahead.
	static float Lane(Component c) { return Find<Player>().transform.InverseTransformPoint(c.transform.position).x; }
	static float Ahead(Component c) { return Find<Player>().transform.InverseTransformPoint(c.transform.position).z; }

	// Runs frames as a player steers: the device's horizontal axis moves the runner toward the lane
	// until done.
	static void Steer(Func<float> lane, Func<bool> done, int frames = 5000)
	{
		Player player = Find<Player>();
		Until(() => {
			float gap = lane() - player.currentPlayerAction.transform.localPosition.x;
			CrossPlatformInputManager.SetAxis("Horizontal", Mathf.Clamp(gap * 5f, -1f, 1f));
			return done();
		}, frames);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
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

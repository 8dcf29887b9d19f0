using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

// The in-game run (J41-J48): started as the game starts it, played through TouchInput, with the
// contacts the engine's physics would report delivered through the colliders' events.
public class RunTests : GameTest, IDisposable
{
	const string Main1 = "100000001", Friend2 = "100000002";
	readonly ITestOutputHelper output;

	public RunTests(ITestOutputHelper output) { this.output = output; }

	public new void Dispose()
	{
		foreach (string l in Host.log.Where(l => l.StartsWith("[error]") || l.Contains("Exception")).Distinct().Take(20)) output.WriteLine(l);
		Host.frameTime = 0.02f;
		base.Dispose();
	}

	// J41/J43/J48: the title starts quest 1's tutorial run; three touches catch the animal, the result
	// shows the server's score, OK goes back to the menu, and the next login knows the clear.
	[Fact]
	public void Quest1TutorialRunCatchesTheAnimalAndClears()
	{
		Device();
		Boot().OnTouchStart();
		var phases = new List<GameSceneController.PHASE>();
		Until(() => Watch(phases) && Game != null && Game.phase == GameSceneController.PHASE.HALT && Game.tutrial.gameObject.activeSelf);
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
		Until(() => Watch(phases) && game.inGameResult.buttonOK.gameObject.activeInHierarchy);

		JsonObject result = (JsonObject)Request("endRunGame")["gameResult"];
		Assert.Equal(2, result.I("touchAnimalCnt"));
		Assert.Equal(1, result.I("catchAnimalCnt"));
		Assert.Equal(10 + 10 + 50, result.I("winTotalMagicPower"));
		Assert.True(result.I("time") > 0);
		JsonObject scored = Ended();
		Assert.Equal(scored.I("score").ToString("#,0"), game.inGameResult.text_score.text);
		Assert.Equal(scored.I("winExp").ToString("#,0"), game.inGameResult.text_exp.text);
		Assert.Equal(new[] { GameSceneController.PHASE.INITIALIZE_SYSTEM, GameSceneController.PHASE.INITIALIZE_QUEST, GameSceneController.PHASE.INTRO, GameSceneController.PHASE.TUTORIAL,
			GameSceneController.PHASE.HALT, GameSceneController.PHASE.START, GameSceneController.PHASE.PLAY, GameSceneController.PHASE.RESULT,
			GameSceneController.PHASE.HALT }, phases.ToArray());

		game.inGameResult.OnOK();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(GameSceneController.PHASE.EXIT, game.phase);

		// The next login: quest 1 now counts one clear, so the title goes to the menu.
		Host.LoadScene("title");
		Until(() => Find<Title>() != null && !StartScreen.Instance.IsClose());
		Find<Title>().OnTouchStart();
		Until(() => Host.loadedScene == "menu");
		Assert.Equal(2, server.Requests.Count(r => r.name == "login"));
		Assert.Equal(1, GameData.Instance._userInfo.userStageQuestList.FindById(1).clearCnt);
	}

	[Fact]
	public void Explore()
	{
		Prepare(u => { OpenQuest(u, 4, 2, 2); });
		GameSceneController game = StartRun(4, Friend2);
		output.WriteLine("frame " + Time.frameCount + " phase " + game.phase + " boss " + game.boss + " dist " + game.GetDistance());
		Until(() => Find<Boss_910000_Attack_Seed>() != null, 2000);
		output.WriteLine("frame " + Time.frameCount + " seed, dist " + game.GetDistance());
		Tap();
		Until(() => game.player.collisionAttackForward[game.player.currentPlayer].enabled);
		Contact(game.player.collisionAttackForward[game.player.currentPlayer], Find<Boss_910000_Attack_Seed>().GetComponent<Collider>());
		Host.RunFrames(60);
		output.WriteLine("frame " + Time.frameCount + " boss action " + ((Boss_910000)game.boss).actionType);
		Contact(Body(game.player, "Touch"), game.boss.charactor.GetComponent<Collider>());
		output.WriteLine("phase " + game.phase);
		Until(() => game.phase == GameSceneController.PHASE.RESULT, 1000);
		Until(() => game.inGameResult.buttonOK.gameObject.activeInHierarchy, 1000);
		output.WriteLine("score " + game.inGameResult.text_score.text);
		game.inGameResult.OnOK();
		Host.Frame();
		output.WriteLine("phase " + game.phase + " friend " + game.inGameFriend.gameObject.activeSelf);
		foreach (string l in Host.log) output.WriteLine(l);
	}

	// ---- starting a run ----

	GameSceneController Game { get { return Find<GameSceneController>(); } }

	// Logs in through the title (quest 1 already cleared, so it goes to the menu), selects the own
	// character, the partner and boosters as the item-select page does, and starts the run.
	GameSceneController StartRun(int questId, string partnerUserId = null, List<int> boosters = null)
	{
		Prepare(u => Quest(u, 1)["clearCnt"] = 1);
		Device();
		Boot().OnTouchStart();
		Until(() => Host.loadedScene == "menu");
		GameData data = GameData.Instance;
		data.selectedCharactorSno = data._userData.characterSerialNo;
		data.selectedCharactor = data._userInfo.userCharacterList.FindBySerialNo(data.selectedCharactorSno);
		data.selectedPartner = partnerUserId == null ? null : data._userInfo.stagePartnerList.Find(p => p.partnerUserId == partnerUserId);
		data.selectedBoosterItemList = boosters;
		Assert.True(Main.Instance.BeginRungame(questId, false));
		Until(() => Host.loadedScene == "game" && Game != null && Game.phase == GameSceneController.PHASE.PLAY);
		return Game;
	}

	// ---- the server's state ----

	void Prepare(Action<JsonObject> change, string userId = Main1)
	{
		lock (server.Sync) change(server.Users[userId]);
	}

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

	// The last request of that name the server received.
	JsonObject Request(string name)
	{
		lock (server.Sync) return server.Requests.Last(r => r.name == name).request;
	}

	// The score the server gave the last ended run.
	JsonObject Ended()
	{
		lock (server.Sync) return (JsonObject)server.Runs.Last(r => r.S("status") == "ended")["result"];
	}

	// ---- playing ----

	static void Until(Func<bool> done, int frames = 5000)
	{
		Assert.True(Host.RunUntil(done, frames));
	}

	static bool Watch(List<GameSceneController.PHASE> phases)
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

	static void FlickUp()
	{
		TouchInput input = Find<TouchInput>();
		PointerEventData e = Pointer();
		input.OnPointerDown(e);
		input.OnBeginDrag(e);
		e.position = new Vector2(360f, 740f);
		input.OnDrag(e);
		input.OnEndDrag(e);
		input.OnPointerUp(e);
	}
}

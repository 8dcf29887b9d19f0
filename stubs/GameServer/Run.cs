// Part of the plain stand-in for the game's server: runs (begin, retire, continue, end with scoring)
// and the partner list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Opens a run: the quest must be open and the character owned; spends the quest's AP and,
		/// for each booster, one owned copy or else its magicCost from the magic power (magicCost is stored
		/// negative: the item-select page adds it to the balance, prepaidMagicPower = magicPower, and refuses below 0).
		/// isRetry with a run of this quest still open answers that run again without spending.</summary>
		JsonObject BeginRunGame(JsonObject req)
		{
			JsonObject user = Session(req);
			int questId = req.I("questId");
			JsonObject quest = MstRow("mstQuestList", "questId", questId, "クエストが見つかりません");
			JsonObject userQuest = user.A("userStageQuestList").Find("questId", questId);
			Need(userQuest != null, "このクエストはまだ開放されていません");
			if (req.B("isRetry")) {
				JsonObject open = Runs.LastOrDefault(r => r.S("userId") == user.S("userId") && r.I("questId") == questId && r.S("status") == "open");
				if (open != null) return RunReply(user, open, req["stagePartner"]);
			}
			JsonObject c = OwnCharacter(user, req.L("characterSerialNo"));
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("actionPoint") >= quest.I("useActionPoint"), "行動力が足りません");
			List<int> slots = Enumerable.Range(1, 5).Select(i => quest.I("selectBoosterItemId" + i)).Where(id => id != 0).ToList();
			List<JsonObject> used = new List<JsonObject>();
			long cost = 0;
			foreach (string s in req.S("boosterItemIds").Split('|', StringSplitOptions.RemoveEmptyEntries)) {
				Need(int.TryParse(s, out int id) && slots.Contains(id), "このクエストでは使えないブースターです");
				JsonObject owned = user.A("userBoosterItemList").Find("boosterItemId", id);
				if (owned != null && owned.I("cnt") - used.Count(u => u == owned) > 0) used.Add(owned);
				else cost += MstRow("mstBoosterItemList", "boosterItemId", id, "ブースターが見つかりません").L("magicCost");
			}
			Need(d.L("magicPower") + cost >= 0, "魔力が足りません");
			d.Inc("actionPoint", -quest.I("useActionPoint"));
			d.Inc("magicPower", cost);
			foreach (JsonObject b in used) b.Inc("cnt", -1);
			userQuest.Inc("playCnt", 1);
			JsonObject run = new JsonObject {
				["gameTransactionId"] = NextSeq(), ["userId"] = user.S("userId"), ["questId"] = questId, ["characterSerialNo"] = c.L("characterSerialNo"),
				["boosterItemIds"] = req.S("boosterItemIds"), ["partnerUserId"] = req["stagePartner"].S("partnerUserId"),
				["status"] = "open", ["continueCnt"] = 0, ["dt"] = Now,
			};
			Runs.Add(run);
			return RunReply(user, run, req["stagePartner"]);
		}

		JsonObject RunReply(JsonObject user, JsonObject run, JsonNode partner)
		{
			JsonObject rewards = Data.A("questRewardList").Find("questId", run.I("questId")) ?? new JsonObject();
			JsonObject fields = new JsonObject { ["gameTransactionId"] = run.L("gameTransactionId"), ["boosterItemIds"] = run.S("boosterItemIds") };
			foreach (string name in new[] { "rewardAnimalTouchList", "rewardAnimalCatchList", "rewardHitBossList", "rewardWinBossList", "rewardWinMonsterList" }) {
				fields[name] = rewards.A(name).DeepClone();
			}
			if (partner is JsonObject) fields["stagePartner"] = partner.DeepClone();
			return Reply(user, fields);
		}

		JsonObject OpenRun(JsonObject user, JsonObject req)
		{
			JsonObject run = Runs.FirstOrDefault(r => r.L("gameTransactionId") == req.L("gameTransactionId") && r.S("userId") == user.S("userId"));
			Need(run != null, "ゲーム情報が見つかりません");
			return run;
		}

		JsonObject RetireRunGame(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject run = OpenRun(user, req);
			Need(run.S("status") == "open", "このゲームはすでに終了しています");
			run["status"] = "retired";
			return Reply(user);
		}

		JsonObject ContinueRunGame(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject run = OpenRun(user, req);
			Need(run.S("status") == "open", "このゲームはすでに終了しています");
			int cost = Mst("mstQuestList", "questId", run.I("questId")).I("useContinueMagicCrystal");
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("magicCrystal") >= cost, "魔水晶が足りません");
			SpendMagicCrystal(d, cost);
			run.Inc("continueCnt", 1);
			return Reply(user);
		}

		/// <summary>Scores a cleared run against its open transaction (see the report for the formulas);
		/// isRetry on a run already ended answers the same result again.</summary>
		JsonObject EndRunGame(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject run = OpenRun(user, req);
			if (run.S("status") == "ended" && req.B("isRetry")) return Reply(user, (JsonObject)run["result"]);
			Need(run.S("status") == "open", "このゲームはすでに終了しています");
			JsonObject g = req["gameResult"] as JsonObject ?? new JsonObject();
			JsonObject quest = Mst("mstQuestList", "questId", run.I("questId"));
			JsonObject userQuest = user.A("userStageQuestList").Find("questId", run.I("questId"));
			JsonObject rewards = Data.A("questRewardList").Find("questId", run.I("questId")) ?? new JsonObject();
			JsonObject d = (JsonObject)user["userData"];

			// Score.
			int time = g.I("time");
			long limit = quest.I("clearTimeLimit") > 0 ? quest.I("clearTimeLimit") * 1000L : 300000L;
			int timeBonus = (int)(Math.Max(0, limit - time) / 100);
			int attackBonus = 100 * Count(g, "winMonsterList") + 50 * Count(g, "hitBossList") + 1000 * Count(g, "winBossList");
			int trickBonus = 50 * g.I("trickCnt");
			int comboBonus = 20 * g.I("maxComboCnt");
			int touchBonus = 100 * g.I("touchAnimalCnt") + 500 * g.I("catchAnimalCnt");
			int itemBonus = 100 * g.I("winKeyItemCnt");
			long magicPower = quest.L("baseRewardMagicPower")
				+ Rewards(rewards.A("rewardAnimalTouchList"), g.I("touchAnimalCnt")) + Rewards(rewards.A("rewardAnimalCatchList"), g.I("catchAnimalCnt"))
				+ Rewards(rewards.A("rewardHitBossList"), g, "hitBossList", "bossId") + Rewards(rewards.A("rewardWinBossList"), g, "winBossList", "bossId")
				+ Rewards(rewards.A("rewardWinMonsterList"), g, "winMonsterList", "monsterId");
			foreach (JsonObject item in (g["stageItemIdList"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()) {
				JsonObject mst = Mst("mstStageItemList", "stageItemId", item.I("stageItemId")) ?? new JsonObject();
				itemBonus += mst.I("resultScore") * item.I("cnt");
				if (mst.I("stageItemType") == 2) magicPower += mst.L("effect") * item.I("cnt");
			}
			Refresh(user);
			int score = timeBonus + attackBonus + trickBonus + comboBonus + touchBonus + itemBonus + (Character(user, run.L("characterSerialNo")) ?? new JsonObject()).I("score");

			// Drops: one per clear in order 1..3, then the complete reward to the present box.
			JsonArray winItems = new JsonArray();
			for (int i = 1; i <= 3; i++) {
				if (userQuest.B("isGotDropReward" + i) || quest.I("dropType" + i) == 0) continue;
				userQuest["isGotDropReward" + i] = true;
				Give(user, quest.I("dropType" + i), quest.I("dropId" + i), quest.I("dropCnt" + i));
				winItems.Add(new JsonObject { ["distType"] = quest.I("dropType" + i), ["distId"] = quest.I("dropId" + i), ["distCnt"] = quest.I("dropCnt" + i) });
				break;
			}
			bool complete = false;
			if (!userQuest.B("isGotCompleteReward") && quest.I("completeDropType") != 0
				&& Enumerable.Range(1, 3).All(i => userQuest.B("isGotDropReward" + i) || quest.I("dropType" + i) == 0)) {
				userQuest["isGotCompleteReward"] = true;
				AddPresent(user, quest.I("completeDropType"), quest.I("completeDropId"), quest.I("completeDropCnt"), "コンプリートボーナス", quest.S("questName") + "のコンプリート報酬です。");
				complete = true;
			}

			// Exp and rank.
			int beforeRank = d.I("rank"), beforeExp = d.I("exp"), winExp = quest.I("baseRewardExp");
			int rank = beforeRank, exp = beforeExp + winExp;
			while (exp >= MaxExp(rank) && rank < Data["config"].I("maxRank")) { exp -= MaxExp(rank); rank++; }
			d["rank"] = rank;
			d["exp"] = exp;
			d.Inc("magicPower", magicPower);
			userQuest.Inc("clearCnt", 1);
			Missions(user, 1);
			bool best = score > userQuest.I("highScore");
			if (best) userQuest["highScore"] = score;
			int openStageId = OpenQuests(user, quest);

			JsonObject result = new JsonObject {
				["score"] = score, ["timeBonus"] = timeBonus, ["attackBonus"] = attackBonus, ["trickBonus"] = trickBonus, ["comboBonus"] = comboBonus,
				["touchBonus"] = touchBonus, ["itemBonus"] = itemBonus, ["time"] = time, ["winExp"] = winExp, ["winMagicPower"] = magicPower, ["winItemList"] = winItems,
				["beforeRank"] = beforeRank, ["beforeExp"] = beforeExp, ["beforeMaxExp"] = MaxExp(beforeRank), ["beforeMaxFriendCnt"] = MaxFriendCnt(beforeRank),
				["beforeMaxActionPoint"] = MaxActionPoint(beforeRank), ["afterRank"] = rank, ["afterExp"] = exp, ["afterMaxExp"] = MaxExp(rank),
				["afterMaxFriendCnt"] = MaxFriendCnt(rank), ["afterMaxActionPoint"] = MaxActionPoint(rank), ["isQuestComplete"] = complete,
				["canApplyFriend"] = CanApplyFriend(user, run.S("partnerUserId")), ["isBestScore"] = best, ["openStageId"] = openStageId,
			};
			run["status"] = "ended";
			run["result"] = result.DeepClone();
			return Reply(user, result);
		}

		static int Count(JsonObject g, string list)
		{
			return (g[list] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Sum(r => r.I("cnt"));
		}

		/// <summary>Magic power of the reward rows reached by a count (rows with cnt up to it).</summary>
		static long Rewards(JsonArray rows, int count)
		{
			return rows.OfType<JsonObject>().Where(r => r.I("cnt") <= count).Sum(r => r.L("magicPower"));
		}

		static long Rewards(JsonArray tables, JsonObject g, string list, string idKey)
		{
			long sum = 0;
			foreach (JsonObject hit in (g[list] as JsonArray ?? new JsonArray()).OfType<JsonObject>()) {
				JsonObject table = tables.Find(idKey, hit.L(idKey));
				if (table != null) sum += Rewards(table.A("rewardList"), hit.I("cnt"));
			}
			return sum;
		}

		/// <summary>Opens the quests whose open condition (type 1: quest cleared) the cleared quest meets,
		/// with their stage and area; returns the newly opened stage (0 if none).</summary>
		int OpenQuests(JsonObject user, JsonObject cleared)
		{
			int openStageId = 0;
			int clearCnt = user.A("userStageQuestList").Find("questId", cleared.I("questId")).I("clearCnt");
			foreach (JsonObject q in Master.A("mstQuestList").OfType<JsonObject>()) {
				if (q.I("openConditionType") != 1 || q.I("openTargetQuestId") != cleared.I("questId") || clearCnt < Math.Max(1, q.I("openParam1"))) continue;
				if (user.A("userStageQuestList").Find("questId", q.I("questId")) != null) continue;
				user.A("userStageQuestList").Add(new JsonObject {
					["questId"] = q.I("questId"), ["highScore"] = 0, ["clearCnt"] = 0, ["playCnt"] = 0, ["isGotDropReward1"] = false,
					["isGotDropReward2"] = false, ["isGotDropReward3"] = false, ["isGotCompleteReward"] = false,
				});
				if (user.A("userStageList").Find("stageId", q.I("stageId")) == null) {
					user.A("userStageList").Add(new JsonObject { ["stageId"] = q.I("stageId") });
					openStageId = q.I("stageId");
				}
				if (user.A("userAreaList").Find("areaId", q.I("areaId")) == null) user.A("userAreaList").Add(new JsonObject { ["areaId"] = q.I("areaId") });
			}
			return openStageId;
		}

		/// <summary>The run's partner is another user who is not yet a friend, with no application pending
		/// and room on both friend lists.</summary>
		bool CanApplyFriend(JsonObject user, string partnerUserId)
		{
			if (!Users.TryGetValue(partnerUserId, out JsonObject partner) || partner == user) return false;
			return Status(user, partner) == StatusNone
				&& user.A("friends").Count < MaxFriendCnt(user["userData"].I("rank"))
				&& partner.A("friends").Count < MaxFriendCnt(partner["userData"].I("rank"));
		}

		JsonObject GetStagePartnerInfo(JsonObject req)
		{
			JsonObject user = Session(req);
			return Reply(user, new JsonObject { ["stagePartnerList"] = StagePartners(user) });
		}
	}
}

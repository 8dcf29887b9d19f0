// Part of the plain stand-in for the game's server: menu messages (new flags, present box, missions,
// action point, crystal shop).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int RecoverActionPointCost = 10;

		/// <summary>targetTypes "1" (or "1|..."): clears isNew on characters and costumes.</summary>
		JsonObject ResetNewFlg(JsonObject req)
		{
			JsonObject user = Session(req);
			if (req.S("targetTypes").Split('|', ',').Contains("1")) {
				foreach (JsonObject c in user.A("userCharacterList").Concat(user.A("userCostumeList")).OfType<JsonObject>()) c["isNew"] = false;
			}
			return Reply(user);
		}

		JsonObject GetPresentBoxInfo(JsonObject req)
		{
			JsonObject user = Session(req);
			return Reply(user, new JsonObject { ["userPresentBoxList"] = user.A("userPresentBoxList").DeepClone() });
		}

		/// <summary>isBulk 1 takes every gift, else the one presentSeq. Costumes that do not fit the box stay.</summary>
		JsonObject ReceivePresentBox(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonArray box = user.A("userPresentBoxList");
			List<JsonObject> take;
			if (req.I("isBulk") == 1) take = box.OfType<JsonObject>().ToList();
			else {
				JsonObject one = box.Find("presentSeq", req.L("presentSeq"));
				Need(one != null, "プレゼントが見つかりません");
				take = new List<JsonObject> { one };
			}
			int room = user["userData"].I("maxCostumeCnt") - user.A("userCostumeList").Count;
			int got = 0, left = 0;
			foreach (JsonObject p in take) {
				int need = p.I("distType") == 50 ? p.I("distCnt") : 0;
				if (need > room) { left++; continue; }
				room -= need;
				Give(user, p.I("distType"), p.I("distId"), p.I("distCnt"), p.I("plus"));
				box.Remove(p);
				got++;
			}
			Need(got > 0, left > 0 ? "衣装ボックスの空きがありません" : "受け取れるプレゼントがありません");
			string msg = got + "件のプレゼントを受け取りました";
			if (left > 0) msg += "\n衣装ボックスの空きがないため受け取れなかったプレゼントがあります";
			return Reply(user, new JsonObject { ["resultMsg"] = msg, ["userPresentBoxList"] = box.DeepClone() });
		}

		JsonObject GetMissionInfo(JsonObject req)
		{
			return Reply(Session(req));
		}

		/// <summary>The user's missions, one per mstMissionList row: missionType 1 daily (of the server's UTC
		/// date; a new day starts them afresh), else normal. clearType 1 counts quest clears (a daily one
		/// today's: clears adds a cleared run's), 2 the costumes held; clearParam1 is the target. Status 0
		/// becomes 1 when progress reaches it, and 2 once received.</summary>
		void Missions(JsonObject user, int clears)
		{
			int today = int.Parse(DateTime.UtcNow.ToString("yyyyMMdd"));
			JsonArray daily = user.A("userMissionDailyList");
			if (daily.OfType<JsonObject>().Any(m => m.I("targetDate") != today)) daily.Clear();
			int cleared = user.A("userStageQuestList").OfType<JsonObject>().Sum(q => q.I("clearCnt"));
			foreach (JsonObject mst in Master.A("mstMissionList").OfType<JsonObject>()) {
				bool isDaily = mst.I("missionType") == 1;
				JsonArray list = isDaily ? daily : user.A("userMissionNormalList");
				JsonObject m = list.Find("missionId", mst.I("missionId"));
				if (m == null) {
					m = new JsonObject { ["missionId"] = mst.I("missionId"), ["progressValue"] = 0, ["targetValue"] = mst.I("clearParam1"), ["status"] = 0 };
					if (isDaily) { m["missionSeq"] = NextSeq(); m["targetDate"] = today; m["receiveLimitMsg"] = "本日23:59まで"; }
					list.Add(m);
				}
				int progress = m.I("progressValue");
				if (mst.I("clearType") == 1) progress = isDaily ? progress + clears : cleared;
				else if (mst.I("clearType") == 2) progress = user.A("userCostumeList").Count;
				m["progressValue"] = Math.Min(progress, m.I("targetValue"));
				if (m.I("status") == 0 && progress >= m.I("targetValue")) m["status"] = 1;
			}
		}

		/// <summary>missionSeq != 0 picks a daily mission, else missionId a normal one; status 1 -> 2 and
		/// the master's reward is paid.</summary>
		JsonObject ReceiveMissionReward(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject m = req.L("missionSeq") != 0 ? user.A("userMissionDailyList").Find("missionSeq", req.L("missionSeq"))
				: user.A("userMissionNormalList").Find("missionId", req.I("missionId"));
			Need(m != null, "ミッションが見つかりません");
			Need(m.I("status") == 1, "受け取れる報酬がありません");
			JsonObject mst = MstRow("mstMissionList", "missionId", m.I("missionId"), "ミッションが見つかりません");
			m["status"] = 2;
			Give(user, mst.I("distType"), mst.I("distId"), mst.I("distCnt"));
			return Reply(user);
		}

		/// <summary>10 magic crystals add maxActionPoint to the current AP (it may go over the max).</summary>
		JsonObject RecoverActionPoint(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject d = (JsonObject)user["userData"];
			int before = d.I("actionPoint"), max = MaxActionPoint(d.I("rank"));
			Need(before < max, "行動力は満タンです");
			Need(d.I("magicCrystal") >= RecoverActionPointCost, "魔水晶が足りません");
			SpendMagicCrystal(d, RecoverActionPointCost);
			d["actionPoint"] = before + max;
			return Reply(user, new JsonObject { ["beforeActionPoint"] = before, ["afterActionPoint"] = before + max });
		}

		/// <summary>Crystals for magic crystals: price in magic crystals, distCrystal + distBonus crystals.</summary>
		JsonObject BuyCrystal(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject goods = MstRow("mstShopCrystalList", "goodsId", req.I("goodsId"), "商品が見つかりません");
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("magicCrystal") >= goods.I("price"), "魔水晶が足りません");
			int before = d.I("crystal");
			SpendMagicCrystal(d, goods.I("price"));
			d.Inc("crystal", goods.I("distCrystal") + goods.I("distBonus"));
			return Reply(user, new JsonObject { ["beforeCrystal"] = before, ["afterCrystal"] = d.I("crystal") });
		}
	}
}

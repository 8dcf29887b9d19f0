// Part of the plain stand-in for the game's server: characters and costumes (change, level up, buy,
// dress, protect, sell, synthesis).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject ChangeCharacter(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject c = OwnCharacter(user, req.L("characterSerialNo"));
			user["userData"]["characterSerialNo"] = c.L("characterSerialNo");
			return Reply(user);
		}

		/// <summary>Costs levelUpMagicPower x current level of magic power.</summary>
		JsonObject LevelUpCharacter(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject c = OwnCharacter(user, req.L("characterSerialNo"));
			JsonObject mst = MstRow("mstCharacterList", "characterId", c.I("characterId"), "キャラクターが見つかりません");
			JsonObject d = (JsonObject)user["userData"];
			int level = c.I("characterLevel");
			Need(level < mst.I("maxLevel"), "これ以上レベルを上げられません");
			int cost = mst.I("levelUpMagicPower") * level;
			Need(d.I("magicPower") >= cost, "魔力が足りません");
			d.Inc("magicPower", -cost);
			c["characterLevel"] = level + 1;
			return Reply(user);
		}

		JsonObject BuyCharacter(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject mst = MstRow("mstCharacterList", "characterId", req.I("characterId"), "キャラクターが見つかりません");
			Need(mst.B("canBuy"), "このキャラクターは購入できません");
			Need(!Owns(user, mst.I("characterId")), "このキャラクターはすでに持っています");
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("crystal") >= mst.I("buyCrystal"), "水晶が足りません");
			d.Inc("crystal", -mst.I("buyCrystal"));
			AddCharacter(user, mst.I("characterId"));
			return Reply(user);
		}

		/// <summary>The costume goes to the slot of its wearType (1 head, 2 tops, 3 bottoms); wearSexType must
		/// be the character's sexType or 3 (both).</summary>
		JsonObject PutOnCostume(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject c = OwnCharacter(user, req.L("characterSerialNo"));
			JsonObject costume = OwnCostume(user, req.L("costumeSerialNo"));
			JsonObject mst = MstRow("mstCostumeList", "costumeId", costume.I("costumeId"), "衣装が見つかりません");
			JsonObject chr = MstRow("mstCharacterList", "characterId", c.I("characterId"), "キャラクターが見つかりません");
			int sex = mst.I("wearSexType"), part = mst.I("wearType") - 1;
			Need(sex == 3 || sex == chr.I("sexType"), "このキャラクターは着られない衣装です");
			Need(part >= 0 && part < 3, "着られない衣装です");
			long serial = costume.L("costumeSerialNo");
			JsonArray set = c.A("setCostumeList");
			Need(set.Any(s => J.Num(s) == serial) || !IsWorn(user, serial), "他のキャラクターが着ている衣装です");
			while (set.Count < 3) set.Add(0);
			set[part] = serial;
			return Reply(user);
		}

		JsonObject ProtectCostume(JsonObject req)
		{
			JsonObject user = Session(req);
			OwnCostume(user, req.L("costumeSerialNo"))["isProtect"] = req.B("isProtect");
			return Reply(user);
		}

		/// <summary>"a|b" serials; each gives the price the sell screen shows: saleMagicPower plus 80% of it
		/// per plus (truncated).</summary>
		JsonObject SellCostume(JsonObject req)
		{
			JsonObject user = Session(req);
			List<JsonObject> sold = Serials(req.S("costumeSerialNos")).Select(s => OwnCostume(user, s)).ToList();
			Need(sold.Count > 0, "売却する衣装を選んでください");
			long total = 0;
			foreach (JsonObject c in sold) {
				Need(!c.B("isProtect"), "保護中の衣装は売却できません");
				Need(!IsWorn(user, c.L("costumeSerialNo")), "着ている衣装は売却できません");
				int sale = Mst("mstCostumeList", "costumeId", c.I("costumeId")).I("saleMagicPower");
				total += sale + (int)((float)sale * c.I("plus") * 0.8f);
			}
			foreach (JsonObject c in sold) user.A("userCostumeList").Remove(c);
			user["userData"].AsObject().Inc("magicPower", total);
			return Reply(user);
		}

		/// <summary>Materials (copies of the same costume) raise plus by (their plus + 1) each, up to
		/// min(maxPlus, plusCap), each step costing mstCostumePlus(costType, plus).needMagicPower. At that
		/// max the costume evolves (evolvePctg chance) into evolveCostumeId with plus 0.</summary>
		JsonObject ConflateCostume(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject baseCostume = OwnCostume(user, req.L("costumeSerialNo"));
			JsonObject mst = MstRow("mstCostumeList", "costumeId", baseCostume.I("costumeId"), "衣装が見つかりません");
			List<JsonObject> materials = Serials(req.S("materialSerialNos")).Select(s => OwnCostume(user, s)).ToList();
			Need(materials.Count > 0, "素材を選んでください");
			foreach (JsonObject m in materials) {
				Need(m != baseCostume, "ベースの衣装は素材にできません");
				Need(m.I("costumeId") == baseCostume.I("costumeId"), "同じ衣装だけが素材にできます");
				Need(!m.B("isProtect"), "保護中の衣装は素材にできません");
				Need(!IsWorn(user, m.L("costumeSerialNo")), "着ている衣装は素材にできません");
			}
			int cap = Math.Min(mst.I("maxPlus"), mst.I("plusCap"));
			int plus = baseCostume.I("plus"), cost = 0;
			Need(plus < cap || mst.I("evolveCostumeId") != 0, "これ以上強化できません");
			foreach (JsonObject m in materials) {
				for (int i = 0; i <= m.I("plus"); i++) {
					JsonObject row = Master.A("mstCostumePlusList").OfType<JsonObject>().FirstOrDefault(r => r.I("costType") == mst.I("costType") && r.I("plus") == plus);
					if (row != null) cost += row.I("needMagicPower");
					plus = Math.Min(plus + 1, cap);
				}
			}
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("magicPower") >= cost, "魔力が足りません");
			d.Inc("magicPower", -cost);
			foreach (JsonObject m in materials) user.A("userCostumeList").Remove(m);
			baseCostume["plus"] = plus;
			int evolveId = 0;
			if (plus >= cap && mst.I("evolveCostumeId") != 0 && random.Next(100) < mst.I("evolvePctg")) {
				evolveId = mst.I("evolveCostumeId");
				baseCostume["costumeId"] = evolveId;
				baseCostume["plus"] = 0;
				baseCostume["isNew"] = true;
			}
			return Reply(user, new JsonObject { ["isEvolve"] = evolveId != 0, ["evolveCostumeId"] = evolveId });
		}
	}
}

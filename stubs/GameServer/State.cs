// Part of the plain stand-in for the game's server: the in-memory state (seeded from data.json) and
// the rules several messages share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>data.json as loaded (config, master, gachaLotList, questRewardList, bundles, userTemplate ...).</summary>
		public JsonObject Data;
		/// <summary>Master lists by name (mstQuestList, ...).</summary>
		public JsonObject Master;
		/// <summary>Users by userId. A user is userTemplate's shape: userId, deviceKey, token, userData, the
		/// user lists of userInfo, userPresentBoxList, mailBox, friends, applications, account ...</summary>
		public readonly Dictionary<string, JsonObject> Users = new Dictionary<string, JsonObject>();
		/// <summary>Device keys from createDeviceKey not yet used by createUser.</summary>
		public readonly HashSet<string> IssuedDeviceKeys = new HashSet<string>();
		/// <summary>Purchase transactions {purchaseTransactionId, userId, goodsId, status open|paid|cancelled, signature}.</summary>
		public readonly List<JsonObject> Purchases = new List<JsonObject>();
		/// <summary>Run transactions {gameTransactionId, userId, questId, ..., status open|retired|ended}.</summary>
		public readonly List<JsonObject> Runs = new List<JsonObject>();
		/// <summary>Running auction listings {seq, userId, costumeId, plusType, bottomPrice, costume, putDt}.</summary>
		public readonly List<JsonObject> Listings = new List<JsonObject>();
		/// <summary>Finished auction deals {seq, costumeSerialNo, costumeId, plusType, price, dt, sellerUserId, buyerUserId}.</summary>
		public readonly List<JsonObject> History = new List<JsonObject>();

		static readonly string[] stats = { "Score", "Stamina", "Power", "Speed", "Boost", "Luck" };
		static readonly string[] userLists = { "userCharacterList", "userCostumeList", "userStageList", "userAreaList",
			"userStageQuestList", "userBoosterItemList", "userMissionDailyList", "userMissionNormalList", "userLoginBonusList" };

		Random random;
		long nextSeq = 100000;

		static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		/// <summary>One counter for serials, sequences and transaction ids (seeded data stays below it).</summary>
		long NextSeq() { return nextSeq++; }

		string NewKey()
		{
			byte[] bytes = new byte[16];
			random.NextBytes(bytes);
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}

		void Load(string path)
		{
			Data = (JsonObject)JsonNode.Parse(File.ReadAllText(path));
			Master = (JsonObject)Data["master"];
			random = new Random(Data["config"].I("randomSeed"));
			foreach (JsonObject seed in Data.A("users").OfType<JsonObject>()) {
				JsonObject user = NewUser();
				foreach (KeyValuePair<string, JsonNode> kv in seed) {
					if (kv.Key == "userData") {
						foreach (KeyValuePair<string, JsonNode> f in (JsonObject)kv.Value) user["userData"][f.Key] = f.Value.DeepClone();
					}
					else user[kv.Key] = kv.Value == null ? null : kv.Value.DeepClone();
				}
				Ago(user.A("mailBox"), "receiveDt");
				if (user.L("lastLoginDt") == 0) user["lastLoginDt"] = Now;
				Users[user.S("userId")] = user;
			}
			JsonObject auction = (JsonObject)Data["auction"];
			Listings.AddRange(Ago((JsonArray)auction["listings"].DeepClone(), "putDt"));
			History.AddRange(Ago((JsonArray)auction["history"].DeepClone(), "dt"));
			foreach (JsonObject user in Users.Values) Refresh(user);
		}

		/// <summary>Seeded rows give "ago" (seconds before start) instead of a time.</summary>
		static IEnumerable<JsonObject> Ago(JsonArray rows, string field)
		{
			foreach (JsonObject row in rows.OfType<JsonObject>()) {
				if (row.ContainsKey("ago")) { row[field] = Now - row.L("ago"); row.Remove("ago"); }
			}
			return rows.OfType<JsonObject>().ToList();
		}

		/// <summary>A fresh copy of the starting content every new user gets.</summary>
		JsonObject NewUser() { return (JsonObject)Data["userTemplate"].DeepClone(); }

		JsonObject Mst(string list, string key, long id) { return Master.A(list).Find(key, id); }

		JsonObject MstRow(string list, string key, long id, string missing)
		{
			JsonObject row = Mst(list, key, id);
			if (row == null) throw new Refusal(missing);
			return row;
		}

		// Rank tables: plain formulas.
		static int MaxExp(int rank) { return rank * 100; }
		static int MaxActionPoint(int rank) { return 45 + rank * 5; }
		static int MaxFriendCnt(int rank) { return 10 + rank * 2; }

		JsonObject Character(JsonObject user, long serialNo) { return user.A("userCharacterList").Find("characterSerialNo", serialNo); }
		JsonObject Costume(JsonObject user, long serialNo) { return user.A("userCostumeList").Find("costumeSerialNo", serialNo); }

		JsonObject OwnCharacter(JsonObject user, long serialNo)
		{
			JsonObject c = Character(user, serialNo);
			if (c == null) throw new Refusal("キャラクターが見つかりません");
			return c;
		}

		JsonObject OwnCostume(JsonObject user, long serialNo)
		{
			JsonObject c = Costume(user, serialNo);
			if (c == null) throw new Refusal("衣装が見つかりません");
			return c;
		}

		JsonObject CurrentCharacter(JsonObject user)
		{
			return Character(user, user["userData"].L("characterSerialNo")) ?? user.A("userCharacterList").OfType<JsonObject>().FirstOrDefault();
		}

		bool IsWorn(JsonObject user, long serialNo)
		{
			return user.A("userCharacterList").OfType<JsonObject>().Any(c => c.A("setCostumeList").Any(s => J.Num(s) == serialNo));
		}

		/// <summary>Serials from "a|b|c".</summary>
		static List<long> Serials(string text)
		{
			List<long> list = new List<long>();
			foreach (string s in (text ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries)) {
				if (!long.TryParse(s.Trim(), out long n)) throw new Refusal("指定が正しくありません");
				if (!list.Contains(n)) list.Add(n);
			}
			return list;
		}

		JsonObject AddCostume(JsonObject user, int costumeId, int plus)
		{
			JsonObject c = new JsonObject {
				["costumeSerialNo"] = NextSeq(), ["costumeId"] = costumeId, ["plus"] = plus, ["isNew"] = true, ["isProtect"] = false,
			};
			user.A("userCostumeList").Insert(0, c);
			return c;
		}

		/// <summary>A new character, dressed in the three costumes its master row names.</summary>
		void AddCharacter(JsonObject user, int characterId)
		{
			JsonObject mst = Mst("mstCharacterList", "characterId", characterId);
			if (mst == null || Owns(user, characterId)) return;
			JsonArray set = new JsonArray();
			for (int part = 1; part <= 3; part++) {
				int costumeId = mst.I("initCostumeId" + part);
				set.Add(costumeId == 0 ? 0 : AddCostume(user, costumeId, 0).L("costumeSerialNo"));
			}
			user.A("userCharacterList").Add(new JsonObject {
				["characterSerialNo"] = NextSeq(), ["characterId"] = characterId, ["characterLevel"] = 1, ["setCostumeList"] = set, ["isNew"] = true,
			});
		}

		bool Owns(JsonObject user, int characterId) { return user.A("userCharacterList").Find("characterId", characterId) != null; }

		void AddPresent(JsonObject user, int distType, int distId, int distCnt, string title, string body, int plus = 0)
		{
			JsonObject p = new JsonObject {
				["presentSeq"] = NextSeq(), ["distType"] = distType, ["distId"] = distId, ["distCnt"] = distCnt, ["title"] = title, ["body"] = body,
			};
			if (plus != 0) p["plus"] = plus;
			user.A("userPresentBoxList").Add(p);
		}

		/// <summary>Hands out a gift by distType: 10 paid magic crystal, 11 free magic crystal, 20 crystal,
		/// 30 magic power, 40 character, 50 costume (distCnt copies), 60 booster.</summary>
		void Give(JsonObject user, int distType, int distId, int distCnt, int plus = 0)
		{
			JsonObject d = (JsonObject)user["userData"];
			switch (distType) {
			case 10: d.Inc("magicCrystal", distCnt); d.Inc("paidMagicCrystal", distCnt); break;
			case 11: d.Inc("magicCrystal", distCnt); break;
			case 20: d.Inc("crystal", distCnt); break;
			case 30: d.Inc("magicPower", distCnt); break;
			case 40: AddCharacter(user, distId); break;
			case 50: for (int i = 0; i < distCnt; i++) AddCostume(user, distId, plus); break;
			case 60:
				JsonObject b = user.A("userBoosterItemList").Find("boosterItemId", distId);
				if (b == null) user.A("userBoosterItemList").Add(new JsonObject { ["boosterItemId"] = distId, ["cnt"] = distCnt });
				else b.Inc("cnt", distCnt);
				break;
			}
		}

		/// <summary>Free magic crystals go first; paid ones only when the free ones run out.</summary>
		static void SpendMagicCrystal(JsonObject d, int n)
		{
			long free = d.L("magicCrystal") - d.L("paidMagicCrystal");
			d.Inc("magicCrystal", -n);
			if (n > free) d["paidMagicCrystal"] = Math.Max(0, d.L("paidMagicCrystal") - (n - free));
		}

		static void Need(bool ok, string message)
		{
			if (!ok) throw new Refusal(message);
		}

		/// <summary>Costume stat at a plus value, as the synthesis screen computes it.</summary>
		int CostumeParam(int growthType, int maxPlus, int plus, int initParam, int maxParam)
		{
			if (plus <= 0 || maxPlus <= 0) return initParam;
			if (plus > maxPlus) plus = maxPlus;
			JsonObject g = Master.A("mstCostumeGrowthTypeList").OfType<JsonObject>()
				.FirstOrDefault(r => r.I("growthType") == growthType && r.I("plus") == plus * 100 / maxPlus);
			return initParam + (maxParam - initParam) * (g == null ? 0 : g.I("paramFactor")) / 100000;
		}

		/// <summary>Fills the derived fields before a user is sent: costume bonuses and isEquip, character
		/// stats (level growth + worn costume bonuses), rank limits, friendCnt, mailAddress, missions.</summary>
		void Refresh(JsonObject user)
		{
			JsonObject d = (JsonObject)user["userData"];
			int rank = d.I("rank");
			d["userId"] = user.S("userId");
			d["maxExp"] = MaxExp(rank);
			d["maxActionPoint"] = MaxActionPoint(rank);
			d["maxFriendCnt"] = MaxFriendCnt(rank);
			d["friendCnt"] = user.A("friends").Count;
			d["prepaidMagicPower"] = d.L("magicPower");
			d["prepaymentMagicPower"] = 0;
			d["mailAddress"] = user["account"] is JsonObject account ? account.S("mailAddress") : "";
			d["isInited"] = true;
			Missions(user, 0);
			foreach (JsonObject c in user.A("userCostumeList").OfType<JsonObject>()) {
				JsonObject mst = Mst("mstCostumeList", "costumeId", c.I("costumeId")) ?? new JsonObject();
				foreach (string s in stats) {
					c["bonus" + s] = CostumeParam(mst.I("growthType"), mst.I("maxPlus"), c.I("plus"), mst.I("initBonus" + s), mst.I("maxBonus" + s));
				}
				c["isEquip"] = IsWorn(user, c.L("costumeSerialNo"));
			}
			foreach (JsonObject c in user.A("userCharacterList").OfType<JsonObject>()) {
				JsonObject mst = Mst("mstCharacterList", "characterId", c.I("characterId")) ?? new JsonObject();
				int factor = 100 + mst.I("growthPctg") * (c.I("characterLevel") - 1);
				foreach (string s in stats) {
					long value = mst.L("init" + s) * factor / 100;
					foreach (JsonNode sno in c.A("setCostumeList")) {
						JsonObject worn = Costume(user, J.Num(sno));
						if (worn != null) value += worn.L("bonus" + s);
					}
					c[s.ToLowerInvariant()] = value;
				}
			}
		}

		/// <summary>The userInfo object: every list, the user's own and the ones built from other users.</summary>
		JsonObject UserInfo(JsonObject user)
		{
			JsonObject info = new JsonObject();
			foreach (string name in userLists) info[name] = user.A(name).DeepClone();
			info["stagePartnerList"] = StagePartners(user);
			AddFriendInfo(user, info);
			AddAuctionInfo(user, info);
			info["userIconBudgeList"] = new JsonArray(
				Budge(1, user.A("userPresentBoxList").Count),
				Budge(2, user.A("applications").Count),
				Budge(3, user.A("mailBox").OfType<JsonObject>().Count(m => !m.B("isRead"))),
				Budge(4, user.A("userMissionDailyList").Concat(user.A("userMissionNormalList")).OfType<JsonObject>().Count(m => m.I("status") == 1)));
			return info;
		}

		static JsonObject Budge(int iconType, int cnt) { return new JsonObject { ["iconType"] = iconType, ["cnt"] = cnt }; }

		string LastLoginMsg(JsonObject user)
		{
			long s = Math.Max(0, Now - user.L("lastLoginDt"));
			if (s < 3600) return "最終ログイン: " + Math.Max(1, s / 60) + "分前";
			if (s < 86400) return "最終ログイン: " + s / 3600 + "時間前";
			return "最終ログイン: " + s / 86400 + "日前";
		}
	}

	/// <summary>Tolerant readers for request and state JSON (numbers may come as numbers, strings or bools).</summary>
	public static class J
	{
		public static long Num(JsonNode n)
		{
			if (n == null) return 0;
			switch (n.GetValueKind()) {
			case JsonValueKind.True: return 1;
			case JsonValueKind.Number:
			case JsonValueKind.String:
				string s = n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
				if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
				if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (long)d;
				return 0;
			}
			return 0;
		}

		public static long L(this JsonNode o, string key) { return Num(o == null ? null : o[key]); }
		public static int I(this JsonNode o, string key) { return (int)Num(o == null ? null : o[key]); }

		public static string S(this JsonNode o, string key)
		{
			JsonNode n = o == null ? null : o[key];
			if (n == null || n.GetValueKind() == JsonValueKind.Null) return "";
			return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
		}

		public static bool B(this JsonNode o, string key)
		{
			JsonNode n = o == null ? null : o[key];
			if (n == null) return false;
			if (n.GetValueKind() == JsonValueKind.String) return n.GetValue<string>() == "true" || Num(n) != 0;
			return Num(n) != 0;
		}

		/// <summary>The array under key, created (or replacing a non-array) when missing.</summary>
		public static JsonArray A(this JsonObject o, string key)
		{
			if (o[key] is JsonArray a) return a;
			a = new JsonArray();
			o[key] = a;
			return a;
		}

		public static JsonObject Find(this JsonArray a, string key, long value)
		{
			return a.OfType<JsonObject>().FirstOrDefault(r => r.L(key) == value);
		}

		public static void Inc(this JsonObject o, string key, long n) { o[key] = o.L(key) + n; }
	}
}

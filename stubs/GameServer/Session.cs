// Part of the plain stand-in for the game's server: device keys, users, login/session, master data, account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The user of a request whose userId, deviceKey and token all match.</summary>
		JsonObject Session(JsonObject req)
		{
			JsonObject user = Device(req);
			if (user.S("token") == "" || user.S("token") != req.S("token")) throw new Refusal("接続が切れました。タイトルに戻ります", 2, 300, 3);
			return user;
		}

		/// <summary>The user of a request whose userId and deviceKey match (302 when the account moved to
		/// another device).</summary>
		JsonObject Device(JsonObject req)
		{
			Users.TryGetValue(req.S("userId"), out JsonObject user);
			string key = req.S("deviceKey");
			if (user != null && key != "" && user.S("deviceKey") == key) return user;
			if (user != null && user.A("oldDeviceKeys").Any(k => k.GetValue<string>() == key)) {
				throw new Refusal("他の端末でデータ引き継ぎが行われました", 2, 302, 3);
			}
			throw new Refusal("ユーザー情報が正しくありません", 2, 301, 3);
		}

		JsonObject CreateDeviceKey(JsonObject req)
		{
			string key = NewKey();
			IssuedDeviceKeys.Add(key);
			return Reply(null, new JsonObject { ["deviceKey"] = key });
		}

		JsonObject CreateUser(JsonObject req)
		{
			string key = req.S("deviceKey");
			Need(IssuedDeviceKeys.Contains(key), "端末キーが正しくありません");
			string name = req.S("playerName").Trim();
			Need(name != "", "プレイヤー名を入力してください");
			IssuedDeviceKeys.Remove(key);
			string userId;
			do userId = random.Next(100000000, 1000000000).ToString(); while (Users.ContainsKey(userId));
			JsonObject user = NewUser();
			user["userId"] = userId;
			user["deviceKey"] = key;
			user["deviceName"] = req.S("deviceName");
			user["langType"] = req.I("langType");
			user["lastLoginDt"] = Now;
			user["userData"]["playerName"] = name;
			Users[userId] = user;
			return Reply(user, new JsonObject { ["userId"] = userId });
		}

		JsonObject Login(JsonObject req)
		{
			JsonObject user = Device(req);
			user["token"] = NewKey();
			user["lastLoginDt"] = Now;
			JsonArray results = new JsonArray();
			foreach (JsonObject p in req.A("androidPurchaseList").OfType<JsonObject>()) results.Add(SettleAndroid(user, p));
			JsonObject fields = new JsonObject {
				["token"] = user.S("token"), ["isDispLoginBonusSheet"] = LoginBonus(user), ["isDispNotice"] = Data["config"].B("isDispNotice"),
				["masterDataInfo"] = MasterInfo(null), ["masterVerList"] = MasterVersions(null), ["distAndroidPurchaseResultList"] = results,
			};
			// The store's public key as the server hands it out: a placeholder from the config (the billing
			// stand-in checks no key).
			if (req.B("needKey")) fields["key"] = Data["config"].S("storeKey");
			return Reply(user, fields);
		}

		/// <summary>The first login of a (UTC) day marks the next login bonus day as received today
		/// (loginType 2; earlier days 1, days to come 0) and sends its gift to the present box.</summary>
		bool LoginBonus(JsonObject user)
		{
			long day = Now / 86400;
			if (user.L("loginBonusDay") == day) return false;
			JsonObject next = user.A("userLoginBonusList").OfType<JsonObject>().FirstOrDefault(b => b.I("loginType") == 0);
			if (next == null) return false;
			user["loginBonusDay"] = day;
			foreach (JsonObject b in user.A("userLoginBonusList").OfType<JsonObject>().Where(b => b.I("loginType") == 2)) b["loginType"] = 1;
			next["loginType"] = 2;
			AddPresent(user, next.I("distType"), next.I("distId"), next.I("distCnt"), "ログインボーナス", next.I("loginCnt") + "日目のログインボーナスです。");
			return true;
		}

		JsonObject TimeProc(JsonObject req)
		{
			return Reply(Session(req), new JsonObject { ["isDispNotice"] = Data["config"].B("isDispNotice") });
		}

		JsonObject GetMasterData(JsonObject req)
		{
			JsonObject user = Session(req);
			string names = req.S("tableNames");
			List<string> tables = null;
			if (names != "" && names != "all") {
				tables = names.Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
				foreach (string t in tables) Need(Master.ContainsKey(t), "不明なテーブルです: " + t);
			}
			return Reply(user, new JsonObject { ["masterDataInfo"] = MasterInfo(tables), ["masterVerList"] = MasterVersions(tables) });
		}

		JsonObject MasterInfo(List<string> tables)
		{
			JsonObject info = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> kv in Master) {
				if (tables == null || tables.Contains(kv.Key)) info[kv.Key] = kv.Value.DeepClone();
			}
			return info;
		}

		JsonArray MasterVersions(List<string> tables)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<string, JsonNode> kv in Master) {
				if (tables == null || tables.Contains(kv.Key)) list.Add(new JsonObject { ["tableName"] = kv.Key, ["version"] = Data["config"].I("masterVersion") });
			}
			return list;
		}

		JsonObject ChangeName(JsonObject req)
		{
			JsonObject user = Session(req);
			string name = req.S("playerName").Trim();
			Need(name != "", "プレイヤー名を入力してください");
			user["userData"]["playerName"] = name;
			return Reply(user);
		}

		JsonObject RegisterAccount(JsonObject req)
		{
			JsonObject user = Session(req);
			string mail = req.S("mailAddress").Trim();
			Need(mail.Contains('@'), "メールアドレスが正しくありません");
			Need(req.S("password") != "", "パスワードを入力してください");
			MstRow("mstUserSecretQuestionList", "questionId", req.I("questionId"), "秘密の質問を選んでください");
			Need(req.S("answer") != "", "秘密の質問の答えを入力してください");
			Need(!Users.Values.Any(u => u != user && u["account"] is JsonObject a && a.S("mailAddress") == mail), "このメールアドレスはすでに登録されています");
			user["account"] = new JsonObject {
				["mailAddress"] = mail, ["password"] = req.S("password"), ["questionId"] = req.I("questionId"), ["answer"] = req.S("answer"),
			};
			return Reply(user);
		}

		JsonObject ChangePassword(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject account = user["account"] as JsonObject;
			Need(account != null, "アカウントが登録されていません");
			Need(account.S("password") == req.S("oldPassword"), "現在のパスワードが違います");
			Need(req.S("newPassword") != "", "新しいパスワードを入力してください");
			account["password"] = req.S("newPassword");
			return Reply(user);
		}

		/// <summary>Moves a registered account to the calling device, the deviceKey of the request's header
		/// (the reply names only the userId); the old key answers 302 from then on.</summary>
		JsonObject TransferGameData(JsonObject req)
		{
			string mail = req.S("mailAddress").Trim();
			JsonObject user = Users.Values.FirstOrDefault(u => mail != "" && u["account"] is JsonObject a && a.S("mailAddress") == mail);
			Need(user != null && ((JsonObject)user["account"]).S("password") == req.S("password"), "メールアドレスまたはパスワードが違います");
			user.A("oldDeviceKeys").Add(user.S("deviceKey"));
			user["deviceKey"] = req.S("deviceKey");
			IssuedDeviceKeys.Remove(req.S("deviceKey"));
			user["token"] = "";
			user["deviceName"] = req.S("deviceName");
			return Reply(user, new JsonObject { ["userId"] = user.S("userId") });
		}
	}
}

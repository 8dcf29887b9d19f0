// Part of the plain stand-in for the game's server: friends (search, apply, reply, break), friend mail
// and the run partners built from other users.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// useFriendApplication.STATUS
		const int StatusNone = 0, StatusWait = 1, StatusAlready = 2;
		const int MailDelete = 20, MailRead = 30;

		JsonObject GetFriendInfo(JsonObject req)
		{
			return Reply(Session(req));
		}

		/// <summary>Unknown id: isSuccessSearch false. Status: 2 friends, 1 an application pending either
		/// way, else 0.</summary>
		JsonObject SearchFriend(JsonObject req)
		{
			JsonObject user = Session(req);
			if (!Users.TryGetValue(req.S("targetUserId"), out JsonObject target)) return Reply(user, new JsonObject { ["isSuccessSearch"] = false });
			JsonObject result = Summary(target, "friendUserId");
			result["status"] = Status(user, target);
			return Reply(user, new JsonObject { ["isSuccessSearch"] = true, ["searchResult"] = result });
		}

		int Status(JsonObject user, JsonObject other)
		{
			if (Has(user, "friends", other)) return StatusAlready;
			if (Has(user, "applications", other) || Has(other, "applications", user)) return StatusWait;
			return StatusNone;
		}

		static bool Has(JsonObject user, string list, JsonObject other)
		{
			return user.A(list).Any(n => n.GetValue<string>() == other.S("userId"));
		}

		static void Drop(JsonObject user, string list, JsonObject other)
		{
			JsonArray a = user.A(list);
			foreach (JsonNode n in a.Where(n => n.GetValue<string>() == other.S("userId")).ToList()) a.Remove(n);
		}

		JsonObject Target(JsonObject req)
		{
			Users.TryGetValue(req.S("targetUserId"), out JsonObject target);
			Need(target != null, "ユーザーが見つかりません");
			return target;
		}

		void NeedRoom(JsonObject user, JsonObject target)
		{
			Need(user.A("friends").Count < MaxFriendCnt(user["userData"].I("rank")), "フレンド数が上限に達しています");
			Need(target.A("friends").Count < MaxFriendCnt(target["userData"].I("rank")), "相手のフレンド数が上限に達しています");
		}

		/// <summary>The application appears in the target's useFriendApplicationList (screenType is only
		/// where it was sent from).</summary>
		JsonObject ApplyFriend(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject target = Target(req);
			Need(target != user, "自分には申請できません");
			int status = Status(user, target);
			Need(status != StatusAlready, "すでにフレンドです");
			Need(status != StatusWait, "すでに申請中です");
			NeedRoom(user, target);
			target.A("applications").Add(user.S("userId"));
			return Reply(user);
		}

		JsonObject ReplyFriend(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject target = Target(req);
			Need(Has(user, "applications", target), "申請が見つかりません");
			if (req.B("isAccept")) {
				NeedRoom(user, target);
				user.A("friends").Add(target.S("userId"));
				target.A("friends").Add(user.S("userId"));
			}
			Drop(user, "applications", target);
			return Reply(user);
		}

		JsonObject BreakFriend(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject target = Target(req);
			Need(Has(user, "friends", target), "フレンドではありません");
			Drop(user, "friends", target);
			Drop(target, "friends", user);
			return Reply(user);
		}

		JsonObject SendFriendMail(JsonObject req)
		{
			JsonObject user = Session(req);
			Need(req.S("title").Trim() != "", "件名を入力してください");
			JsonObject target = Target(req);
			Need(Has(user, "friends", target), "フレンドではありません");
			target.A("mailBox").Insert(0, new JsonObject {
				["mailSeq"] = NextSeq(), ["sendUserId"] = user.S("userId"), ["playerName"] = user["userData"].S("playerName"),
				["characterId"] = CharacterId(user), ["title"] = req.S("title"), ["body"] = req.S("body"), ["isRead"] = false, ["receiveDt"] = Now,
			});
			return Reply(user);
		}

		/// <summary>operateType 30 reads (reply body, isRead true), 20 deletes.</summary>
		JsonObject OperateFriendMail(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject mail = user.A("mailBox").Find("mailSeq", req.L("mailSeq"));
			Need(mail != null, "メールが見つかりません");
			switch (req.I("operateType")) {
			case MailRead:
				mail["isRead"] = true;
				return Reply(user, new JsonObject { ["body"] = mail.S("body") });
			case MailDelete:
				user.A("mailBox").Remove(mail);
				return Reply(user);
			}
			throw new Refusal("操作が正しくありません");
		}

		int CharacterId(JsonObject user)
		{
			JsonObject c = CurrentCharacter(user);
			return c == null ? 0 : c.I("characterId");
		}

		/// <summary>A friend / applicant / search row: {idKey, playerName, rank, characterId, lastLoginMsg}.</summary>
		JsonObject Summary(JsonObject other, string idKey)
		{
			return new JsonObject {
				[idKey] = other.S("userId"), ["playerName"] = other["userData"].S("playerName"), ["rank"] = other["userData"].I("rank"),
				["characterId"] = CharacterId(other), ["lastLoginMsg"] = LastLoginMsg(other),
			};
		}

		IEnumerable<JsonObject> Others(JsonObject user, string list)
		{
			foreach (JsonNode id in user.A(list)) {
				if (Users.TryGetValue(id.GetValue<string>(), out JsonObject other)) yield return other;
			}
		}

		void AddFriendInfo(JsonObject user, JsonObject info)
		{
			info["useFriendList"] = new JsonArray(Others(user, "friends").Select(f => (JsonNode)Summary(f, "friendUserId")).ToArray());
			info["useFriendApplicationList"] = new JsonArray(Others(user, "applications").Select(a => (JsonNode)Summary(a, "applyUserId")).ToArray());
			JsonArray mails = new JsonArray();
			foreach (JsonObject m in user.A("mailBox").OfType<JsonObject>()) {
				JsonObject row = (JsonObject)m.DeepClone();
				row.Remove("body");
				mails.Add(row);
			}
			info["useFriendMailBoxList"] = mails;
		}

		/// <summary>Run partners: the other users (friends first, at most 10) with their current character.</summary>
		JsonArray StagePartners(JsonObject user)
		{
			JsonArray list = new JsonArray();
			IEnumerable<JsonObject> others = Users.Values.Where(u => u != user && CurrentCharacter(u) != null)
				.OrderBy(u => Has(user, "friends", u) ? 0 : 1).Take(10);
			foreach (JsonObject other in others) list.Add(Partner(other, Has(user, "friends", other)));
			return list;
		}

		JsonObject Partner(JsonObject other, bool isFriend)
		{
			Refresh(other);
			JsonObject c = CurrentCharacter(other);
			JsonObject p = new JsonObject {
				["partnerUserId"] = other.S("userId"), ["playerName"] = other["userData"].S("playerName"), ["isFriend"] = isFriend,
				["characterSerialNo"] = c.L("characterSerialNo"), ["characterId"] = c.I("characterId"), ["characterLevel"] = c.I("characterLevel"),
				["magicLevel"] = 1,
			};
			foreach (string s in stats) p[s.ToLowerInvariant()] = c.L(s.ToLowerInvariant());
			JsonArray set = new JsonArray();
			foreach (JsonNode sno in c.A("setCostumeList")) {
				JsonObject costume = Costume(other, J.Num(sno)) ?? new JsonObject();
				JsonObject row = new JsonObject { ["costumeSerialNo"] = costume.L("costumeSerialNo"), ["costumeId"] = costume.I("costumeId"), ["plus"] = costume.I("plus") };
				foreach (string s in stats) row["bonus" + s] = costume.I("bonus" + s);
				set.Add(row);
			}
			p["setCostumeList"] = set;
			return p;
		}
	}
}

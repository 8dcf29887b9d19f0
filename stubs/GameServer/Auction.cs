// Part of the plain stand-in for the game's server: the costume auction (listings, bids that buy at
// once, cancel, rankings and price history). Prices are in crystals. A listing is of a costumeId and
// plusType: 0 a costume at +0, 2 one at its maxPlus, 1 one in between (the client shows +maxPlus
// for 2 and +0 otherwise).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int AuctionRank = 10, AuctionMaxListings = 5;

		JsonObject GetAuctionInfo(JsonObject req)
		{
			return Reply(Session(req));
		}

		/// <summary>Buys the cheapest listing of costumeId/plusType from another user when tenderPrice is at
		/// or above its price: the crystals go to the seller, the listed costume (its plus) to the
		/// bidder's present box.</summary>
		JsonObject BidAuction(JsonObject req)
		{
			JsonObject user = Session(req);
			string me = user.S("userId");
			JsonObject listing = Listings.Where(l => l.I("costumeId") == req.I("costumeId") && l.I("plusType") == req.I("plusType") && l.S("userId") != me)
				.OrderBy(l => l.L("bottomPrice")).ThenBy(l => l.L("putDt")).FirstOrDefault();
			Need(listing != null, "出品が見つかりません");
			int price = req.I("tenderPrice");
			Need(price >= listing.I("bottomPrice"), "入札価格が現在の価格(" + listing.I("bottomPrice") + ")に届いていません");
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("crystal") >= price, "水晶が足りません");
			d.Inc("crystal", -price);
			if (Users.TryGetValue(listing.S("userId"), out JsonObject seller)) ((JsonObject)seller["userData"]).Inc("crystal", price);
			Listings.Remove(listing);
			History.Add(new JsonObject {
				["seq"] = NextSeq(), ["costumeSerialNo"] = listing["costume"].L("costumeSerialNo"), ["costumeId"] = listing.I("costumeId"),
				["plusType"] = listing.I("plusType"), ["price"] = price, ["dt"] = Now, ["sellerUserId"] = listing.S("userId"), ["buyerUserId"] = me,
			});
			AddPresent(user, 50, listing.I("costumeId"), 1, "オークション落札", "落札した衣装をお届けします。", listing["costume"].I("plus"));
			return Reply(user, new JsonObject { ["resultMsg"] = "落札しました。\n衣装はプレゼントボックスに届きます。" });
		}

		JsonObject PutAuction(JsonObject req)
		{
			JsonObject user = Session(req);
			Need(user["userData"].I("rank") >= AuctionRank, "オークションへの出品はランク" + AuctionRank + "からできます");
			Need(Listings.Count(l => l.S("userId") == user.S("userId")) < AuctionMaxListings, "同時に出品できるのは" + AuctionMaxListings + "件までです");
			JsonObject costume = OwnCostume(user, req.L("costumeSerialNo"));
			Need(!IsWorn(user, costume.L("costumeSerialNo")), "着ている衣装は出品できません");
			Need(!costume.B("isProtect"), "保護中の衣装は出品できません");
			Need(req.I("bottomPrice") > 0, "価格を入力してください");
			user.A("userCostumeList").Remove(costume);
			Listings.Add(new JsonObject {
				["seq"] = NextSeq(), ["userId"] = user.S("userId"), ["costumeId"] = costume.I("costumeId"), ["plusType"] = PlusType(costume),
				["bottomPrice"] = req.I("bottomPrice"), ["costume"] = costume, ["putDt"] = Now,
			});
			return Reply(user);
		}

		/// <summary>Ends one of the user's running listings (deal seq); the costume comes back through the
		/// present box.</summary>
		JsonObject CancelPutAuction(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject listing = Listings.FirstOrDefault(l => l.L("seq") == req.L("seq") && l.S("userId") == user.S("userId"));
			Need(listing != null, "出品が見つかりません");
			Listings.Remove(listing);
			AddPresent(user, 50, listing.I("costumeId"), 1, "出品取り消し", "出品を取り消した衣装をお返しします。", listing["costume"].I("plus"));
			return Reply(user);
		}

		JsonObject GetAuctionWinHistory(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonArray list = new JsonArray();
			foreach (JsonObject h in History.Where(h => h.I("costumeId") == req.I("costumeId") && h.I("plusType") == req.I("plusType")).OrderByDescending(h => h.L("dt"))) {
				list.Add(new JsonObject { ["winPrice"] = h.I("price"), ["winDt"] = h.L("dt") });
			}
			return Reply(user, new JsonObject { ["auctionWinHistoryList"] = list });
		}

		/// <summary>The auction lists of userInfo. userAuctionDealList: type 1 sold, 2 won, 3 running listing
		/// (price = its bottom price).</summary>
		void AddAuctionInfo(JsonObject user, JsonObject info)
		{
			string me = user.S("userId");
			JsonArray put = new JsonArray();
			foreach (var g in Listings.GroupBy(l => (l.I("costumeId"), l.I("plusType")))) {
				put.Add(new JsonObject { ["costumeId"] = g.Key.Item1, ["plusType"] = g.Key.Item2, ["currentPutCnt"] = g.Count(), ["putAuctionDt"] = g.Min(l => l.L("putDt")) });
			}
			info["auctionPutList"] = put;
			JsonArray targets = new JsonArray();
			foreach (JsonObject c in user.A("userCostumeList").OfType<JsonObject>()) {
				int plusType = PlusType(c);
				targets.Add(new JsonObject {
					["costumeSerialNo"] = c.L("costumeSerialNo"), ["costumeId"] = c.I("costumeId"), ["plusType"] = plusType,
					["currentPutCnt"] = Listings.Count(l => l.I("costumeId") == c.I("costumeId") && l.I("plusType") == plusType),
					["isProtect"] = c.B("isProtect"), ["isEquip"] = IsWorn(user, c.L("costumeSerialNo")), ["isNew"] = c.B("isNew"),
				});
			}
			info["userAuctionPutTargetList"] = targets;
			info["auctionTotalDealCntRankingList"] = Ranking(History, g => g.Count());
			info["auctionRecentlyDealCntRankingList"] = Ranking(History.Where(h => h.L("dt") >= Now - 7 * 86400), g => g.Count());
			info["auctionMaxDealPriceRankingList"] = Ranking(History, g => g.Max(h => h.L("price")));
			JsonArray deals = new JsonArray();
			foreach (JsonObject h in History) {
				int type = h.S("sellerUserId") == me ? 1 : h.S("buyerUserId") == me ? 2 : 0;
				if (type != 0) deals.Add(Deal(h.L("seq"), type, h.L("costumeSerialNo"), h.I("costumeId"), h.I("plusType"), h.I("price"), h.L("dt")));
			}
			foreach (JsonObject l in Listings.Where(l => l.S("userId") == me)) {
				deals.Add(Deal(l.L("seq"), 3, l["costume"].L("costumeSerialNo"), l.I("costumeId"), l.I("plusType"), l.I("bottomPrice"), l.L("putDt")));
			}
			info["userAuctionDealList"] = deals;
		}

		int PlusType(JsonObject costume)
		{
			int plus = costume.I("plus");
			return plus == 0 ? 0 : plus >= Mst("mstCostumeList", "costumeId", costume.I("costumeId")).I("maxPlus") ? 2 : 1;
		}

		static JsonObject Deal(long seq, int type, long serialNo, int costumeId, int plusType, int price, long dt)
		{
			return new JsonObject {
				["seq"] = seq, ["type"] = type, ["costumeSerialNo"] = serialNo, ["costumeId"] = costumeId, ["plusType"] = plusType, ["price"] = price, ["dt"] = dt,
			};
		}

		/// <summary>Top 10 costumeId/plusType pairs by value, ranking from 1.</summary>
		static JsonArray Ranking(IEnumerable<JsonObject> deals, Func<IEnumerable<JsonObject>, long> value)
		{
			JsonArray list = new JsonArray();
			var ranked = deals.GroupBy(h => (h.I("costumeId"), h.I("plusType"))).Select(g => (g.Key, value: value(g))).OrderByDescending(x => x.value).Take(10);
			foreach (var r in ranked) {
				list.Add(new JsonObject { ["ranking"] = list.Count + 1, ["costumeId"] = r.Key.Item1, ["plusType"] = r.Key.Item2, ["value"] = r.value });
			}
			return list;
		}
	}
}

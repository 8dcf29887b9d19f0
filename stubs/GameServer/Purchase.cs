// Part of the plain stand-in for the game's server: magic-crystal purchases (declare, purchase, cancel,
// and the pending Android receipts that login resends). No receipt is checked: the store is the gate.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject DeclarePurchase(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject goods = MstRow("mstShopMagicCrystalList", "goodsId", req.I("goodsId"), "商品が見つかりません");
			JsonObject tx = new JsonObject {
				["purchaseTransactionId"] = NextSeq(), ["userId"] = user.S("userId"), ["goodsId"] = goods.I("goodsId"), ["status"] = "open", ["dt"] = Now,
			};
			Purchases.Add(tx);
			return Reply(user, new JsonObject { ["purchaseTransactionId"] = tx.L("purchaseTransactionId") });
		}

		/// <summary>Credits the transaction's goods once. An Android signature already settled answers
		/// status 0 again without a second credit.</summary>
		JsonObject Purchase(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject d = (JsonObject)user["userData"];
			int before = d.I("magicCrystal");
			if (req["androidPurchase"] is JsonObject ap) {
				string signature = ap.S("signature");
				if (!Purchases.Any(p => p.S("signature") == signature)) {
					JsonObject tx = AndroidTransaction(user, ap);
					Need(tx != null, "購入情報が見つかりません");
					Credit(user, tx, "signature", signature);
				}
				return Reply(user, new JsonObject {
					["beforeMagicCrystal"] = before, ["afterMagicCrystal"] = d.I("magicCrystal"),
					["distAndroidPurchaseResult"] = new JsonObject { ["signature"] = signature, ["status"] = 0 },
				});
			}
			if (req["iosPurchase"] is JsonObject ip) {
				JsonObject tx = Open(user, ip.L("purchaseTransactionId"));
				Need(tx != null, "購入情報が見つかりません");
				Credit(user, tx, "receipt", ip.S("receipt"));
				return Reply(user, new JsonObject {
					["beforeMagicCrystal"] = before, ["afterMagicCrystal"] = d.I("magicCrystal"),
					["distIosPurchaseResult"] = new JsonObject { ["receipt"] = ip.S("receipt"), ["status"] = 0 },
				});
			}
			throw new Refusal("購入情報がありません");
		}

		JsonObject CancelPurchase(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject tx = Open(user, req.L("purchaseTransactionId"));
			Need(tx != null, "購入情報が見つかりません");
			tx["status"] = "cancelled";
			return Reply(user);
		}

		/// <summary>Login's answer for one pending Android receipt: status 0 credited or already settled,
		/// 1 no open transaction for it (settled as refused). Status 10 (keep pending) is never sent.</summary>
		JsonObject SettleAndroid(JsonObject user, JsonObject ap)
		{
			string signature = ap.S("signature");
			int status = 0;
			if (!Purchases.Any(p => p.S("signature") == signature)) {
				JsonObject tx = AndroidTransaction(user, ap);
				if (tx != null) Credit(user, tx, "signature", signature);
				else status = 1;
			}
			return new JsonObject { ["signature"] = signature, ["status"] = status };
		}

		JsonObject Open(JsonObject user, long id)
		{
			return Purchases.FirstOrDefault(p => p.L("purchaseTransactionId") == id && p.S("userId") == user.S("userId") && p.S("status") == "open");
		}

		/// <summary>The open transaction an Android purchase settles: the one named by a numeric
		/// developerPayload in purchaseResultJson, else the oldest one for its productId, else (no
		/// productId) the newest one.</summary>
		JsonObject AndroidTransaction(JsonObject user, JsonObject ap)
		{
			JsonObject result = null;
			try { result = JsonNode.Parse(ap.S("purchaseResultJson")) as JsonObject; } catch (Exception) { }
			long payload = result.L("developerPayload");
			if (payload != 0) return Open(user, payload);
			var open = Purchases.Where(p => p.S("userId") == user.S("userId") && p.S("status") == "open").ToList();
			string productId = result.S("productId");
			if (productId == "") return open.LastOrDefault();
			return open.FirstOrDefault(p => Mst("mstShopMagicCrystalList", "goodsId", p.I("goodsId")).S("productId") == productId);
		}

		/// <summary>distMagicCrystal (paid) + distBonus (free) magic crystals; the transaction is paid.</summary>
		void Credit(JsonObject user, JsonObject tx, string key, string value)
		{
			JsonObject goods = Mst("mstShopMagicCrystalList", "goodsId", tx.I("goodsId"));
			JsonObject d = (JsonObject)user["userData"];
			d.Inc("magicCrystal", goods.I("distMagicCrystal") + goods.I("distBonus"));
			d.Inc("paidMagicCrystal", goods.I("distMagicCrystal"));
			tx["status"] = "paid";
			tx[key] = value;
		}
	}
}

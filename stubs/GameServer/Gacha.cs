// Part of the plain stand-in for the game's server: the costume gacha.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Spends the gacha's cost in crystals and draws lotCnt costumes from the gachaLotList rows
		/// of its banner (dispIndex) by weight, with the server's seeded random.</summary>
		JsonObject Gacha(JsonObject req)
		{
			JsonObject user = Session(req);
			JsonObject mst = MstRow("mstGachaList", "gachaId", req.I("gachaId"), "ガチャが見つかりません");
			JsonObject d = (JsonObject)user["userData"];
			Need(d.I("crystal") >= mst.I("cost"), "水晶が足りません");
			Need(user.A("userCostumeList").Count + mst.I("lotCnt") <= d.I("maxCostumeCnt"), "衣装ボックスの空きがありません");
			List<JsonObject> rows = Data.A("gachaLotList").OfType<JsonObject>().Where(r => r.I("dispIndex") == mst.I("dispIndex")).ToList();
			int total = rows.Sum(r => r.I("weight"));
			Need(total > 0, "ガチャが見つかりません");
			d.Inc("crystal", -mst.I("cost"));
			HashSet<int> owned = new HashSet<int>(user.A("userCostumeList").OfType<JsonObject>().Select(c => c.I("costumeId")));
			JsonArray wins = new JsonArray();
			for (int i = 0; i < mst.I("lotCnt"); i++) {
				int roll = random.Next(total);
				JsonObject row = rows.First(r => (roll -= r.I("weight")) < 0);
				AddCostume(user, row.I("costumeId"), 0);
				wins.Add(new JsonObject { ["costumeId"] = row.I("costumeId"), ["isNew"] = owned.Add(row.I("costumeId")) });
			}
			return Reply(user, new JsonObject { ["winCostumeList"] = wins });
		}
	}
}

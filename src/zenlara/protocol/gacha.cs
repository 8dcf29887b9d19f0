/*
 * Draws from a gacha by id and collects the won costumes, each with its id and whether it is new.
 */
using UnityEngine;
using System.Collections.Generic;

namespace zenlara.protocol {
    public class gacha : Protocol {
		public class winCostume {
			public int costumeId;
			public bool isNew;
		}

		public List<winCostume> winCostumeList;

		public gacha() : base("gacha") {
		}

		public override bool Create() {
			// 継続ボタン確認用に勝手に指定
			int gachaId = 100001;

			return Create(gachaId);
		}

		public bool Create(int gachaId) {
			base.Create();

			this.joRequest.SetField("gachaId", gachaId);

			return true;
		}

		public override bool Parse(JSONObject jsonobj) {
			if (base.Parse(jsonobj)) {
				// The list is replaced on every successful parse, and it is empty rather than null
				// when the reply has no winCostumeList.
				this.winCostumeList = new List<gacha.winCostume>();

				if (jsonobj.HasField("winCostumeList")) {
					JSONObject json = jsonobj.GetField("winCostumeList");
					if (json != null) {
						// Each entry needs both costumeId and isNew; a missing one throws out of
						// Parse because this override has no catch.
						for (int i = 0; i < json.Count; ++i) {
							gacha.winCostume wc = new gacha.winCostume();
							wc.costumeId = (int)json[i].GetField("costumeId").n;
							wc.isNew = json[i].GetField("isNew").b;

							this.winCostumeList.Add(wc);
						}
					}
				}

				return true;
			} else {
				return false;
			}
		}

		// デバッグ用に結果をStringで返す
		public override string ToString() {
            string str = base.ToString();

            str += "winCostumeList:[\n";
            if (this.winCostumeList != null) {
                foreach (winCostume wc in this.winCostumeList) {
                    str += "costumeId=" + wc.costumeId + " ";
                    str += "isNew=" + wc.isNew + "\n";
                }
            }
            str += "]\n";

            // Appends the shared user info, which base.Parse refreshes when the reply holds
            // userInfo.
            str += GameData.Instance._userInfo.ToString();

            return str;
        }
    }
}

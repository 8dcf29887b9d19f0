/*
 * Buys a crystal shop item by goodsId and reads the crystal count from before and after the
 * purchase.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class buyCrystal : Protocol {
        public int beforeCrystal;
        public int afterCrystal;

        public buyCrystal() : base("buyCrystal") {
        }

        public override bool Create() {
            int goodsId = 0;

            // ここは、適当に買っておく
            mstShopCrystalList mstList = MasterData.Instance.mstShopCrystalList;
            // With null or empty master data the request goes out with goodsId 0; otherwise the
            // first listed item is bought.
            if (mstList != null && mstList.Count > 0) {
                goodsId = mstList[0].goodsId;
            }

            return Create(goodsId);
        }

        public bool Create(int goodsId) {
            base.Create();

            this.joRequest.SetField("goodsId", goodsId);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            if (base.Parse(jsonobj)) {
                // Both counts are required on success; a missing one throws out of Parse because
                // this override has no catch. The numbers are cast to int, so any fraction is
                // dropped.
                this.beforeCrystal = (int)jsonobj.GetField("beforeCrystal").n;
                this.afterCrystal = (int)jsonobj.GetField("afterCrystal").n;

                return true;
            } else {
                return false;
            }
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            str += "beforeCrystal = " + this.beforeCrystal + "\n";
            str += "afterCrystal = " + this.afterCrystal + "\n";

            return str;
        }
    }
}

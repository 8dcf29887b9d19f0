/*
 * Declares a purchase of a magic-crystal shop item and receives the purchaseTransactionId, which
 * cancelPurchase also takes.
 */
using UnityEngine;
using System;

namespace zenlara.protocol {
    public class declarePurchase : Protocol {
        public long purchaseTransactionId;

        public declarePurchase() : base("declarePurchase") {
        }

        public override bool Create() {
            // 1 を買う
            mstShopMagicCrystal mstmc = MasterData.Instance.mstShopMagicCrystalList[0];

            return Create(mstmc.goodsId);
        }

        public bool Create(int goodsId) {
            base.Create();

            this.joRequest.SetField("goodsId", goodsId);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
			try {
				// The try makes a missing purchaseTransactionId end in false instead of an
				// exception.
				if (base.Parse(jsonobj)) {
					this.purchaseTransactionId = jsonobj.GetField("purchaseTransactionId").n;

					return true;
				} 
			}
			catch (Exception e) {
				Debug.Log(e);
			}
			
			return false;
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            str += "purchaseTransactionId = " + this.purchaseTransactionId + "\n";

            return str;
        }
    }
}

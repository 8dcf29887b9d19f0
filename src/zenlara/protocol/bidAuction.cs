/*
 * Places an auction bid for a costume, plus type and tender price, and keeps the server's
 * resultMsg.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class bidAuction : Protocol {
        public string resultMsg;

        public bidAuction() : base("bidAuction") {
        }

        public override bool Create() {
            // Sends zero for all three values.
            return Create(0, 0, 0);
        }

        public bool Create(int costumeId, int plusType, int tenderPrice) {
            base.Create();

            this.joRequest.SetField("costumeId", costumeId);
            this.joRequest.SetField("plusType", plusType);
            this.joRequest.SetField("tenderPrice", tenderPrice);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            if (base.Parse(jsonobj)) {
                // resultMsg is required on success; if it is absent, the access throws out of
                // Parse because this override has no catch.
                resultMsg = jsonobj.GetField("resultMsg").str;
                return true;
            } else {
                return false;
            }
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();
            str += resultMsg + "\n";

            return str;
        }

    }
}

/*
 * Fetches a costume's auction win history for a given plus type and publishes the parsed list to
 * GameData.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class getAuctionWinHistory : Protocol {
        public auctionWinHistoryList auctionWinHistoryList;

        public getAuctionWinHistory() : base("getAuctionWinHistory") {
        }

        public override bool Create() {
            int costumeId = 0;
            // The parameterless Create sends costume 0 with plusType 1.
            int plusType = 1;

            return Create(costumeId, plusType);
        }

        public bool Create(int costumeId, int plusType) {
            base.Create();

            this.joRequest.SetField("costumeId", costumeId);
            this.joRequest.SetField("plusType", plusType);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            // Returns false when the header fails, or when the list is missing, is not a JSON
            // array, or is rejected by its parser. In those cases GameData keeps its previous
            // list, although this object's field may already hold the new, unparsed instance.
            if (base.Parse(jsonobj) && jsonobj.HasField("auctionWinHistoryList")) {
                JSONObject json = jsonobj.GetField("auctionWinHistoryList");
                if (json != null && json.IsArray) {
                    auctionWinHistoryList = new auctionWinHistoryList();
                    if (auctionWinHistoryList.ParseJSON(json)) {
                        // Only a fully parsed list replaces the shared copy.
                        GameData.Instance.auctionWinHistoryList = auctionWinHistoryList;
                        return true;
                    }
                }
            }
            return false;
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            if (auctionWinHistoryList != null) {
                str += auctionWinHistoryList.ToString();
            }

            return str;
        }

    }
}

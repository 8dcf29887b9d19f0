/*
 * Fetches the present box for a presentSeq and stores the parsed list in GameData.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class getPresentBoxInfo : Protocol {
        public userPresentBoxList userPresentBoxList;

        public getPresentBoxInfo() : base("getPresentBoxInfo") {
        }

        public override bool Create() {
            // presentSeq is 0 by default.
            return Create(0);
        }

        public bool Create(long presentSeq) {
            base.Create();

            this.joRequest.SetField("presentSeq", presentSeq);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            // Returns false when the header fails or when userPresentBoxList is missing, is not an
            // array, or is rejected by its parser; only a fully parsed list replaces GameData's
            // copy.
            if (base.Parse(jsonobj) && jsonobj.HasField("userPresentBoxList")) {
                JSONObject json = jsonobj.GetField("userPresentBoxList");
                if (json != null && json.IsArray) {
                    userPresentBoxList = new userPresentBoxList();
                    if (userPresentBoxList.ParseJSON(json)) {
                        GameData.Instance._userPresentBoxList = userPresentBoxList;
                        return true;
                    }
                }
            }
            return false;
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            if (userPresentBoxList != null) {
                str += userPresentBoxList.ToString();
            }

            return str;
        }
    }
}

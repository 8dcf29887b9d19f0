/*
 * Obtains a device key from the server and saves it into GameData.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class createDeviceKey : Protocol {
        public string deviceKey;

        public createDeviceKey() : base("createDeviceKey") {
        }

        // ただの空作成
        public override bool Create() {
            //基本パラメータを設定
            base.Create();

            // These overwrite the identity values that base.Create copied from GameData, so the
            // request goes out with an empty userId, deviceKey and token.
            this.joRequest.SetField("userId", string.Empty);
            this.joRequest.SetField("deviceKey", string.Empty);
            this.joRequest.SetField("token", string.Empty);

            return true;
        }

        public override bool Parse(JSONObject jsonobj) {
            if (base.Parse(jsonobj)) {
                this.deviceKey = jsonobj.GetField("deviceKey").str;
                // Stored and saved at once, so every request that base.Create builds afterwards
                // carries this key.
                GameData.Instance.deviceKey = this.deviceKey;
                GameData.Instance.Save();

                return true;
            } else {
                // A failed parse also clears all master data.
                MasterData.Instance.Clear();

                return false;
            }
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            str += "deviceKey = " + this.deviceKey + "\n";

            return str;
        }
    }
}

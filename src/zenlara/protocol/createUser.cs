/*
 * Registers a new user with the device model, player name and language type, then stores and saves
 * the returned userId.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class createUser : Protocol {
        public string userId;

        public createUser() : base("createUser") {
        }

        public override bool Create() {
			// Defaults: player name "PLAYER" and langType 1.
			return Create("PLAYER", 1);
		}

        public bool Create(string playerName, int langType) {
			base.Create();
			
			this.joRequest.SetField("deviceName", SystemInfo.deviceModel);
			this.joRequest.SetField("playerName", playerName);
			this.joRequest.SetField("langType", langType);
			
			return true;
		}

		public override bool Parse(JSONObject jsonobj) {
			if (base.Parse(jsonobj)) {
				userId = jsonobj.GetField("userId").str;
				// Saved at once, so base.Create puts this userId into every later request.
				GameData.Instance.userId = userId;
				GameData.Instance.Save();

				return true;
			} else {
				return false;
			}
		}

		// デバッグ用に結果をStringで返す
		public override string ToString() {
			string str = base.ToString();

			str += "userId = " + userId + "\n";
			str += GameData.Instance._userData.ToString();
			
			return str;
		}
    }
}

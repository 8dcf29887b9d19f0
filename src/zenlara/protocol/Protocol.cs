/*
 * Base class for the requests and replies exchanged with the server. A subclass passes its name to
 * the protected constructor. Create builds joRequest from the GameData identity fields plus the
 * MasterData table versions. Parse reads the common result header from a reply into the public
 * fields, and when resultType is 0 it also feeds userData and userInfo into the GameData
 * singleton, so a successful parse changes shared client state. Subclasses call base.Create before
 * adding their own fields, and usually call base.Parse first and stop when it returns false.
 */
using UnityEngine;
using System;

namespace zenlara.protocol
{
	public class Protocol {
		private string _name;
		public JSONObject joRequest;
		
		public JSONObject joResult;
		/// <summary>
		/// Stays -1 until a reply is parsed; Parse treats 0 as success.
		/// </summary>
		public int resultType = -1;
		public int resultCode = -1;
		public int nextSceneType;
		public string dialogMsg;
		
		public string serverIp;
		public string storeUrl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private Protocol() { }

		/// <summary>
		/// Only subclasses can construct an instance; the name given here is what ToString prints.
		/// </summary>
		protected Protocol(string n) {
			this._name = n;
		}
		
		public string name {
			get { return _name; }
		}

		public virtual bool Create() {
			GameData gameData = GameData.Instance;

			//リクエストJSON作成
			this.joRequest = new JSONObject();
			// SetField in subclasses can later overwrite these entries, as createDeviceKey and
			// login do for the identity values.
			this.joRequest.AddField("userId", gameData.userId);
			this.joRequest.AddField("deviceKey", gameData.deviceKey);
			this.joRequest.AddField("token", gameData.token);
			this.joRequest.AddField("appVer", gameData.appVer);
			this.joRequest.AddField("osType", gameData.osType);
			this.joRequest.AddField("osVer", gameData.osVer);

			// 各テーブルのバージョンを付与
			MasterData.Instance.SetVersionList(this.joRequest);

			return true;
		}

		public virtual bool Parse(JSONObject jsonobj) {
			this.joResult = jsonobj;

			try {
				// If any of these six fields is absent, the access throws and the catch below
				// turns it into false; fields read before that point keep their new values.
				this.resultType = (int)jsonobj.GetField("resultType").n;
				this.resultCode = (int)jsonobj.GetField("resultCode").n;
				this.nextSceneType = (int)jsonobj.GetField("nextSceneType").n;
				this.dialogMsg = jsonobj.GetField("dialogMsg").str;
				this.serverIp = jsonobj.GetField("serverIp").str;
				this.storeUrl = jsonobj.GetField("storeUrl").str;
				
				// 成功
				if (resultType == 0) {
					//ユーザーデータをチェック
					if (jsonobj.HasField("userData")) {
						// Both parsers receive the whole reply object, not the nested field.
						GameData.Instance._userData.ParseJSON(jsonobj);
					}
					//ユーザー情報をチェック
					if (jsonobj.HasField("userInfo")) {
						GameData.Instance._userInfo.ParseJSON(jsonobj);
					}
					//時間管理情報をチェック
					if (jsonobj.HasField("remainTimeList")) {
					}

					return true;
				}
			}
			catch (Exception e) {
				Debug.Log(e);
			}

			// Reached both for a non-zero resultType and for a missing header field, so callers
			// cannot tell these apart from the return value.
			Debug.Log("protocol.Parse Failed");

			return false;
		}

		// デバッグ用に結果をStringで返す
		public override string ToString() {
			string str = "--- " + this.name + " ---\n";

			str += "resultType = " + this.resultType + "\n";
			str += "resultCode = " + this.resultCode + "\n";
			str += "nextSceneType = " + this.nextSceneType + "\n";
			str += "dialogMsg = " + this.dialogMsg + "\n";

			str += "serverIp = " + this.serverIp + "\n";
			str += "storeUrl = " + this.storeUrl + "\n";

			if (this.joResult != null) {
				if (this.joResult.HasField("userData")) {
					str += "\n";
					str += "[userData]\n";
				}
				if (this.joResult.HasField("userInfo")) {
					str += "\n";
					str += "[userInfo]\n";
					JSONObject userInfo = this.joResult.GetField("userInfo");
					if (userInfo != null && !userInfo.IsNull) {
						foreach (string key in userInfo.keys) {
							str += "[ userInfo." + key + " ]" + "[ " + userInfo.GetField(key).Count + " ]\n";
						}
					}
				}
				if (this.joResult.HasField("masterDataInfo")) {
					str += "\n";
					str += "[masterDataInfo]\n";
					JSONObject masterDataInfo = this.joResult.GetField("masterDataInfo");
					if (masterDataInfo != null && !masterDataInfo.IsNull) {
						foreach (string key in masterDataInfo.keys) {
							str += "[ masterDataInfo." + key + " ]" + "[ " + masterDataInfo.GetField(key).Count + " ]\n";
						}
					}
				}
			}

			str += "\n";

			return str;
		}
	}
}

/*
 * Logs in. The request adds the stored, still unprocessed Android purchases, whether a purchase
 * key is needed, and an empty token and money locale. The reply supplies a fresh token and two
 * display flags, reloads master data and user info, and removes from the stored list the purchases
 * the server has reported back. The token is kept only in memory, whereas createUser and
 * createDeviceKey save their values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace zenlara.protocol {
	public class login : Protocol {
		public string token; // オンメモリで保持
		
		public login() : base("login") {
		}

		public override bool Create() {
			base.Create();

			// 未処理のアンドロイドアイテム
			JSONObject jsonPurchaseList = new JSONObject(JSONObject.Type.ARRAY);
			GameData.Instance._userInfo.androidPurchaseList.Load(); // 後で捨てるはずなのでここで読んでる
			foreach (androidPurchase purchase in GameData.Instance._userInfo.androidPurchaseList) {
				jsonPurchaseList.Add(purchase.CreateJSON());
			}
			this.joRequest.AddField("androidPurchaseList", jsonPurchaseList);

			// サーバ側からキーを取得するかどうか
			this.joRequest.AddField("needKey", PurchaseManager.Instance.CheckKey());

			// Overwrites the token that base.Create copied, so login always goes out with an empty
			// token.
			this.joRequest.SetField("token", string.Empty);
			this.joRequest.AddField("moneyLocale", string.Empty);

			return true;
		}

		// Resultの解析後に実行される オンメモリ更新も、ファイルへの保存もしている
		public override bool Parse(JSONObject jsonobj) {

			if (base.Parse(jsonobj)) {
				this.token = jsonobj.GetField("token").str;
				GameData.Instance.token = this.token;
				// Both flags are required; without them the access throws, because this Parse has
				// no catch.
				GameData.Instance.isDispLoginBonusSheet = jsonobj.GetField("isDispLoginBonusSheet").b;
				GameData.Instance.isDispNotice = jsonobj.GetField("isDispNotice").b;

				// アイテム等を読み直し
                MasterData.Instance.ParseJSON(jsonobj);

				// json にあったらリストを消す
				// 異常終了時は復元時に消す
				if (jsonobj.HasField("distAndroidPurchaseResultList")) {
				    DistAndroidPurchaseResultList results = new DistAndroidPurchaseResultList();
                    results.ParseJSON(jsonobj.GetField("distAndroidPurchaseResultList"));

					// Unityの構造だと、クライアント側がログインしないとキーがもらえないのでアイテム登録中以外は基本不要
                    foreach (DistAndroidPurchaseResult dapr in results) {
						// 無料じゃないもの
						if (dapr.status != 10) {
							androidPurchase ap = GameData.Instance._userInfo.androidPurchaseList.FindBySignature(dapr.signature);
							if (ap != null) {
								GameData.Instance._userInfo.androidPurchaseList.Remove(ap);
							}
						}
					}
					// 保存
					GameData.Instance._userInfo.androidPurchaseList.SavePurchaseList();
				}

				// キー再取得
				// アイテム登録後一度だけ返ってくる
				if (jsonobj.HasField("key") && !string.IsNullOrEmpty(jsonobj.GetField("key").str)) {
					// Only a non-empty key reinitializes the purchase manager.
					PurchaseManager.Instance.InitManager(jsonobj.GetField("key").str);
				}

				// ユーザ情報をチェック
				// アイテムに対してのパース処理があるのでログインでもアイテム登録後でもパースする必要がある
				if (jsonobj.HasField("userInfo")) {
                    // base.Parse has already parsed userInfo once on success, so this runs it a
                    // second time, after the purchase handling.
                    GameData.Instance._userInfo.ParseJSON(jsonobj);
				}

				return true;
			} else {
				return false;
			}
		}
		
		// デバッグ用に結果をStringで返す
		public override string ToString() {
			string str = base.ToString();

			str += "token = " + this.token + "\n";
			
			return str;
		}
	}	
}

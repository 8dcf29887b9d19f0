/*
 * Starts a run. The request carries a retry flag, the quest, the character serial, a booster-id
 * string and an optional stage partner. The reply yields a game transaction id, the partner,
 * booster ids and five reward lists. Parse continues only after base.Parse succeeds, and any
 * exception while reading these fields makes it return false. continueRunGame and endRunGame also
 * take a gameTransactionId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace zenlara.protocol {
    public class beginRunGame : Protocol {
        public long gameTransactionId;
        public stagePartner partner;
        public rewardAnimalTouchList rewardAnimalTouchList;
        public rewardAnimalCatchList rewardAnimalCatchList;
        public rewardHitBossList rewardHitBossList;
        public rewardWinBossList rewardWinBossList;
        public rewardWinMonsterList rewardWinMonsterList;
        public List<int> boosterItemIdList;
        public beginRunGame() : base("beginRunGame") {
        }

        public override bool Create() {
            // Defaults: not a retry, quest 0, character 0, no boosters and no partner.
            return Create(false, 0, 0, string.Empty, null);
        }

		public bool Create(bool isRetry, int questId, long characterSerialNo, string boosterItemIds, stagePartner partner) {
			base.Create();
			this.joRequest.SetField("isRetry", isRetry);
			this.joRequest.SetField("questId", questId);
			this.joRequest.SetField("characterSerialNo", characterSerialNo);
			this.joRequest.SetField("boosterItemIds", boosterItemIds);
			// もらった時点でNULLの可能性も
			if (partner != null) {
				// The stagePartner key is left out of the request entirely when partner is null.
				this.joRequest.SetField("stagePartner", partner.CreateJSON());
			}

			return true;
		}

		public override bool Parse(JSONObject jsonobj) {
			if (!base.Parse(jsonobj)) {
				return false;
			}

			try {
				// The five lists are created before any field is read, so after Parse passes this
				// point each of them is non-null even when the reply lacks its field.
				this.rewardAnimalTouchList = new rewardAnimalTouchList();
				this.rewardAnimalCatchList = new rewardAnimalCatchList();
				this.rewardHitBossList = new rewardHitBossList();
				this.rewardWinBossList = new rewardWinBossList();
				this.rewardWinMonsterList = new rewardWinMonsterList();
				
				// A missing gameTransactionId throws here, and the catch below returns false.
				this.gameTransactionId = jsonobj.GetField("gameTransactionId").n;

				if (jsonobj.HasField("stagePartner")) {
					JSONObject stagePartner = jsonobj.GetField("stagePartner");
					if (stagePartner != null && !stagePartner.IsNull) {
						// partner keeps its previous value when the reply has no stagePartner or
						// it is JSON null.
						this.partner = new stagePartner();
						this.partner.ParseJSON(stagePartner);
					}
				}

				// BoosterItemIdList Stringで返ってくる
				if (jsonobj.HasField("boosterItemIds")) {
					string boosterItemIds = jsonobj.GetField("boosterItemIds").str;
					if (boosterItemIds != null) {
						this.boosterItemIdList = new List<int>();
						// Ids arrive as one pipe-separated string; for example "3|7|x" gives [3,
						// 7], because entries that int.Parse rejects, empty ones included, are
						// skipped.
						string[] splitedBoosterItemIds = boosterItemIds.Split('|');
						foreach (string ss in splitedBoosterItemIds) {
							try {
								boosterItemIdList.Add(int.Parse(ss));
							}
							catch (Exception) {
								// do nothing
							}
						}
					}
				}

				if (jsonobj.HasField("rewardAnimalTouchList")) {
					this.rewardAnimalTouchList.ParseJSON(jsonobj.GetField("rewardAnimalTouchList"));
				}
				if (jsonobj.HasField("rewardAnimalCatchList")) {
					this.rewardAnimalCatchList.ParseJSON(jsonobj.GetField("rewardAnimalCatchList"));
				}
				if (jsonobj.HasField("rewardHitBossList")) {
					this.rewardHitBossList.ParseJSON(jsonobj.GetField("rewardHitBossList"));
				}
				if (jsonobj.HasField("rewardWinBossList")) {
					this.rewardWinBossList.ParseJSON(jsonobj.GetField("rewardWinBossList"));
				}
				if (jsonobj.HasField("rewardWinMonsterList")) {
					this.rewardWinMonsterList.ParseJSON(jsonobj.GetField("rewardWinMonsterList"));
				}
            }
			catch (Exception e) {
				Debug.Log(e);
				return false;
			}

			return true;
		}

		// デバッグ用に結果をStringで返す
		public override string ToString() {
			string str = base.ToString();

			str += "gameTransactionId = " + this.gameTransactionId + "\n";
			
			return str;
		}
    }
}

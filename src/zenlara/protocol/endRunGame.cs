/*
 * Ends a run by sending the transaction id, the retry flag and the game result as JSON, and wraps
 * the reply in an EndRunGameResponse. Calling the inherited parameterless Create instead sends
 * only the common fields.
 */
using UnityEngine;
using System;

namespace zenlara.protocol {
    public class endRunGame : Protocol {
        public EndRunGameResponse endRunGameResponse;

        public endRunGame() : base("endRunGame") {
        }

        public bool Create(bool isRetry, long gameTransactionId, gameResult result) {
            base.Create();

			this.joRequest.SetField("isRetry", isRetry);
			this.joRequest.SetField("gameTransactionId", gameTransactionId);

			this.joRequest.SetField("gameResult", result.ToJSON());

			return true;
		}

		public override bool Parse(JSONObject jsonobj) {
			try {
				if (base.Parse(jsonobj)) {
					endRunGameResponse = new EndRunGameResponse();
					// The response object parses the whole reply, not a nested field.
					endRunGameResponse.ParseJSON(jsonobj);
					return true;
				}
			}
			catch (Exception e) {
				Debug.Log(e);
			}
			
			return false;
		}
    }
}

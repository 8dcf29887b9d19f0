/*
 * Requests master data tables and loads the reply into MasterData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace zenlara.protocol {
	public class getMasterData : Protocol {
		public getMasterData() : base("getMasterData") {
		}

		public override bool Create() {
			return Create(null);
		}

		public bool Create(List<string> tables) {
			base.Create();

			// Table names are joined with pipes; for example, [a, b] gives "a|b". A null or empty
			// list sends "all".
			string names = string.Empty;
			if (tables != null && tables.Count > 0) {
				for (int i = 0; i < tables.Count; ++i) {
					if (i > 0) {
						names += "|";
					}
					names += tables[i];
                }
			} else {
				names = "all";
			}

			this.joRequest.AddField("tableNames", names);

			return true;
		}

		public override bool Parse(JSONObject jsonobj) {
			if (!base.Parse(jsonobj)) {
				return false;
			}

			try {
				JSONObject jsonMdata = jsonobj.GetField("masterDataInfo");

				// This relies on JSONObject's bool conversion, so a missing masterDataInfo skips
				// loading and Parse still returns true; MasterData parses the whole reply.
				if (jsonMdata) {
					MasterData.Instance.ParseJSON(jsonobj);
				}
			}
			catch (Exception e) {
				Debug.Log("JSON Parse Error!!!! [" + e.ToString() + "]\n");
				return false;
			}

			return true;
		}
	}	
}

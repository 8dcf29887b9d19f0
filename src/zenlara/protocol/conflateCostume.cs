/*
 * Merges material costumes into a base costume and reads back whether it evolved and into which
 * costume id.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class conflateCostume : Protocol {
        public bool isEvolve;
        public int evloveCostumeId;
        public conflateCostume() : base("conflateCostume") {
        }

        public override bool Create() {
            return Create(0, string.Empty);
        }

        public bool Create(long costumeSerialNo, string materialSerialNos) {
            base.Create();

            this.joRequest.SetField("costumeSerialNo", costumeSerialNo);
            // Material serials go as a single string, unlike the numeric base serial; the
            // parameterless Create sends 0 and an empty string.
            this.joRequest.SetField("materialSerialNos", materialSerialNos);

            return true;

        }

        public override bool Parse(JSONObject jsonobj) {
            if (base.Parse(jsonobj)) {
                // The JSON key is evolveCostumeId while the field is named evloveCostumeId. Both
                // keys are required on success, and a missing one throws out of Parse because this
                // override has no catch.
                this.isEvolve = jsonobj.GetField("isEvolve").b;
                this.evloveCostumeId = (int)jsonobj.GetField("evolveCostumeId").n;

                return true;
            } else {
                return false;
            }
        }

        // デバッグ用に結果をStringで返す
        public override string ToString() {
            string str = base.ToString();

            str += "isEvolve = " + this.isEvolve + "\n";
            str += "evolveCostumeId" + this.evloveCostumeId.ToString() + "\n";

            return str;
        }
    }
}

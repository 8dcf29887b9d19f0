/*
 * Requests a level-up for the character with the given serial; the parameterless Create sends 0.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class levelUpCharacter : Protocol {
        public levelUpCharacter() : base("levelUpCharacter") {
        }

        public override bool Create() {
            return Create(0);
        }

        public bool Create(long characterSerialNo) {
            base.Create();
            this.joRequest.SetField("characterSerialNo", characterSerialNo);

            return true;
        }
    }
}

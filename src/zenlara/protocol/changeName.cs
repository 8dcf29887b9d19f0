/*
 * Requests a new player name; the parameterless Create sends the fixed string "???".
 */
using UnityEngine;

namespace zenlara.protocol {
    public class changeName : Protocol {
        public changeName() : base("changeName") {
        }

        public override bool Create() {
            // 仮
            return Create("???");
        }

        public bool Create(string playerName) {
            base.Create();

            this.joRequest.SetField("playerName", playerName);

            return true;
        }
    }
}

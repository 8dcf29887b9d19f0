/*
 * Continues a run identified by the gameTransactionId that beginRunGame parses; the parameterless
 * Create sends 0.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class continueRunGame : Protocol {
        public continueRunGame() : base("continueRunGame") {
        }

        public override bool Create() {
            return Create(0);
        }

        public bool Create(long gameTransactionId) {
            base.Create();

            this.joRequest.SetField("gameTransactionId", gameTransactionId);

            return true;
        }
    }
}

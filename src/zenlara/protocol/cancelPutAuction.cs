/*
 * Withdraws an auction listing identified by seq; the parameterless Create sends seq 0.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class cancelPutAuction : Protocol {

        public cancelPutAuction() : base("cancelPutAuction") {
        }

        public override bool Create() {
            return Create(0);
        }

        public bool Create(long seq) {
            base.Create();

            this.joRequest.SetField("seq", seq);

            return true;
        }
    }
}

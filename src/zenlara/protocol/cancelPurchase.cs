/*
 * Cancels a purchase identified by purchaseTransactionId, which declarePurchase also receives; the
 * parameterless Create sends 0.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class cancelPurchase : Protocol {
        public cancelPurchase() : base("cancelPurchase") {
        }

        public override bool Create() {
            return Create(0);
        }

        public bool Create(long purchaseTransactionId) {
            base.Create();

            this.joRequest.SetField("purchaseTransactionId", purchaseTransactionId);

            return true;
        }
    }
}

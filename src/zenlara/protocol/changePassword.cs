/*
 * Sends the old and the new password; the parameterless Create sends the fixed strings
 * "oldPassword" and "newPassword".
 */
using UnityEngine;

namespace zenlara.protocol {
    public class changePassword : Protocol {
        public changePassword() : base("changePassword") {
        }

        public override bool Create() {
            // 仮
            return Create("oldPassword", "newPassword");
        }

        public bool Create(string oldPassword, string newPassword) {
            base.Create();
            this.joRequest.SetField("oldPassword", oldPassword);
            this.joRequest.SetField("newPassword", newPassword);

            return true;
        }
    }
}

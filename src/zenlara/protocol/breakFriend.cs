/*
 * Asks the server to end a friendship with targetUserId; the parameterless Create sends an empty
 * id.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class breakFriend : Protocol {


        public breakFriend() : base("breakFriend") {
        }

        public override bool Create() {
            return Create(string.Empty);
        }


        public bool Create(string targetUserId) {
            base.Create();

            this.joRequest.SetField("targetUserId", targetUserId);

            return true;
        }
    }
}

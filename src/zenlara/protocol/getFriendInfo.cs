/*
 * Requests friend info using only the common request fields.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class getFriendInfo : Protocol {
        public getFriendInfo() : base("getFriendInfo") {
        }
    }
}

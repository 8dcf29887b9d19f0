/*
 * Builds a friend-application request with a target user and a screen type.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class applyFriend : Protocol {
        public applyFriend() : base("applyFriend") {
        }

        public override bool Create() {
            string targetUserId = string.Empty;
            string screenType = "1";

            useFriendApplicationList applicationList = GameData.Instance._userInfo.useFriendApplicationList;

            // With no pending applications the request still goes out, with an empty targetUserId
            // and screenType "1"; otherwise the first application's user is used.
            if (applicationList != null && applicationList.Count > 0) {
                // 最初の一人から承認
                targetUserId = applicationList[0].applyUserId;
            }

            return Create(targetUserId, screenType);
        }

        public bool Create(string targetUserId, string screenType) {
            base.Create();

            this.joRequest.SetField("targetUserId", targetUserId);
            this.joRequest.SetField("screenType", screenType);

            return true;
        }

    }
}

/*
 * Sets or clears the protect flag of a costume identified by serial number.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class protectCostume : Protocol {
        public protectCostume() : base("protectCostume") {
        }

        public override bool Create() {
            bool isProtect = false;
            long costumeSerialNo = 0;

            userCostumeList costumeList = GameData.Instance._userInfo.userCostumeList;

            // The parameterless Create toggles the first costume's current flag, so an unprotected
            // costume is sent as true; with no costumes it sends false and serial 0.
            if (costumeList != null && costumeList.Count > 0) {
                // 最近ゲットしたやつの保護フラグを切り替え
                costumeSerialNo = costumeList[0].costumeSerialNo;
                isProtect = !costumeList[0].isProtect;
            }

            return Create(isProtect, costumeSerialNo);
        }

        public bool Create(bool isProtect, long costumeSerialNo) {
            base.Create();

            this.joRequest.SetField("isProtect", isProtect);
            this.joRequest.SetField("costumeSerialNo", costumeSerialNo);

            return true;
        }

    }
}

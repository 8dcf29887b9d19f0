/*
 * Requests a character change by serial number; the parameterless Create chooses the serial from
 * the user's own character list.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class changeCharacter : Protocol {
        public changeCharacter() : base("changeCharacter") {
        }

        public override bool Create() {
            // 仮
            long characterSerialNo = 0;

            // 変えられるキャラを探す
            userCharacterList characterList = GameData.Instance._userInfo.userCharacterList;

            // At least two characters are needed; the second entry's serial is sent, otherwise
            // serial 0 is sent.
            if (characterList != null && characterList.Count > 1) {
                // 仮
                // とりあえず２番目のキャラにしてみる
                characterSerialNo = characterList[1].characterSerialNo;
            }

            return Create(characterSerialNo);
        }

        public bool Create(long characterSerialNo) {
            base.Create();

            this.joRequest.SetField("characterSerialNo", characterSerialNo);

            return this.joRequest;
        }
    }
}

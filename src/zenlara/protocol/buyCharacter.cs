/*
 * Sends a character purchase request; the parameterless Create picks a character that the user
 * does not yet own.
 */
using UnityEngine;

namespace zenlara.protocol {
    public class buyCharacter : Protocol {

        public buyCharacter() : base("buyCharacter") {
        }

        public override bool Create() {
            int characterId = 0;

            // 未取得キャラクター
            // マスタが登録順になっている前提
            userCharacterList characterList = GameData.Instance._userInfo.userCharacterList;
            mstCharacterList masterList = MasterData.Instance.mstCharacterList;
            if (characterList != null && masterList != null) {
                // Walks the master list in order and stops at the first characterId absent from
                // the user's list; for example, master ids 1, 2, 3 with 1 and 3 owned give 2. If
                // every character is owned, or either list is null, characterId stays 0.
                foreach (mstCharacter mc in masterList) {
                    bool isOwn = false;
                    for (int i = 0; i < characterList.Count; i++) {
                        userCharacter uc = characterList[i];
                        if (mc.characterId == uc.characterId) {
                            isOwn = true;
                            break;
                        }
                    }
                    if (!isOwn) {
                        characterId = mc.characterId;
                        break;
                    }
                }
            }

            return Create(characterId);
        }

        public bool Create(int characterId) {
            base.Create();

            this.joRequest.SetField("characterId", characterId);

            return true;
        }
    }
}

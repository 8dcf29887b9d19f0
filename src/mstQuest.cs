/*
 * Holds one quest definition read from JSON. It covers the quest's world, area and stage, its
 * cost, rewards, clear and unlock conditions, item drops, and optional lists of bosses, monsters
 * and obstructions. ParseJSON first resets the three lists, then reads the flat fields by name,
 * then walks each optional JSON array into nested boss, monster and obstruction objects; each boss
 * holds its own attack list. ToString dumps the result and needs ParseJSON to have run first. Only
 * fields not marked NonSerialized take part when the object is serialized.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Serializable lets the class be serialized. Fields tagged NonSerialized, such as the costs,
/// drops, unlock data, booster array and the three lists, are left out of the serialized data.
/// </summary>
[System.Serializable]
public class mstQuest : zenlara.IJsonBasedObject
{
	/// <summary>クエストID</summary>
	public int	questId;
	/// <summary>ステージID</summary>
	public int	stageId;
	/// <summary>エリアID</summary>
	public int	areaId;
	/// <summary>ワールドID</summary>
	public int	worldId;
	/// <summary>クエスト名</summary>
	public string	questName;
	/// <summary>クエスト種類</summary>
	public QUEST_TYPE	questType;
	/// <summary>消費行動P</summary>
	[NonSerialized] public int	useActionPoint;
	/// <summary>消費クリスタル</summary>
	[NonSerialized] public int	useContinueMagicCrystal;
	/// <summary>基礎報酬EXP</summary>
	[NonSerialized] public int	baseRewardExp;
	/// <summary>基礎報酬魔力</summary>
	[NonSerialized] public int	baseRewardMagicPower;
	/// <summary>使用ブースター</summary>
	[NonSerialized] public int[]	selectBoosterItemId;
	/// <summary>クリア条件</summary>
	public CLEAR_CONDITION_TYPE	clearConditionType;
	/// <summary>制限時間</summary>
	public int	clearTimeLimit;
	/// <summary>クリア条件パラメータ</summary>
	public int clearParam1;
	/// <summary>クリア条件パラメータ</summary>
	public int clearParam2;
	/// <summary>解放条件</summary>
	[NonSerialized] public int	openConditionType;
	/// <summary>解放条件クエストID</summary>
	[NonSerialized] public int	openTargetQuestId;
	/// <summary>解放条件パラメータ</summary>
	[NonSerialized] public int	openParam1;
	/// <summary>ドロップタイプ１</summary>
	[NonSerialized] public int	dropType1;
	/// <summary>ドロップID１</summary>
	[NonSerialized] public int	dropId1;
	/// <summary>ドロップ数１</summary>
	[NonSerialized] public int	dropCnt1;
	/// <summary>ドロップタイプ２</summary>
	[NonSerialized] public int	dropType2;
	/// <summary>ドロップID２</summary>
	[NonSerialized] public int	dropId2;
	/// <summary>ドロップ数２</summary>
	[NonSerialized] public int	dropCnt2;
	/// <summary>ドロップタイプ３</summary>
	[NonSerialized] public int	dropType3;
	/// <summary>ドロップID３</summary>
	[NonSerialized] public int	dropId3;
	/// <summary>ドロップ数３</summary>
	[NonSerialized] public int	dropCnt3;
	/// <summary>初回クリア報酬ドロップタイプ</summary>
	[NonSerialized] public int	completeDropType;
	/// <summary>初回クリア報酬ドロップID</summary>
	[NonSerialized] public int	completeDropId;
	/// <summary>初回クリア報酬ドロップ数</summary>
	[NonSerialized] public int	completeDropCnt;
	/// <summary>動物触れた場合魔力</summary>
	public int	animalTouchMagicPower;
	/// <summary>動物捕獲時魔力</summary>
	public int	animalCatchMagicPower;
    /// <summary>ボス一覧</summary>
	[NonSerialized] public List<boss> bossList;  
	/// <summary>モンスター表示情報一覧</summary>
    [NonSerialized] public List<monster> monsterList;  
	/// <summary>障害表示種類一覧</summary>
    [NonSerialized] public List<obstruction> obstructionList;  

	/// <summary>クリア条件種別</summary>
	public enum CLEAR_CONDITION_TYPE
	{
		/// <summary>クリア条件種別：動物捕獲レベルゲージ普通捕獲</summary>
		CAPTURE_ANIMAL_NORMAL = 100,
		/// <summary>クリア条件種別：動物捕獲レベルゲージスタミナ制限捕獲</summary>
		CAPTURE_ANIMAL_LIMIT_STAMINA = 101,
		/// <summary>クリア条件種別：動物捕獲レベルゲージ魔力制限捕獲</summary>
		CAPTURE_ANIMAL_LIMIT_MAGIC = 102,
		/// <summary>クリア条件種別：動物群捕獲</summary>
		CAPTURE_ANIMAL_ALL = 110,
		/// <summary>クリア条件種別：モンスター討伐</summary>
		DEFEAT_MONSTER = 200,
		/// <summary>クリア条件種別：ボス討伐</summary>
		DEFEAT_BOSS = 300,
		/// <summary>クリア条件種別：魔力回収</summary>
		COLLECTION_MAGIC = 400,
		/// <summary>クリア条件種別：アイテム回収</summary>
		COLLECTION_ITEM = 401,
	}

	/// <summary>クエスト種別</summary>
	public enum QUEST_TYPE
	{
		/// <summary>クエスト種別：チュートリアル</summary>
		TUTORIAL = 0,
		/// <summary>クエスト種別：ストーリー</summary>
		STORY = 1,
		/// <summary>クエスト種別：ボス戦</summary>
		BOSS = 2,
		/// <summary>クエスト種別：フリー</summary>
		FREE = 3,
		/// <summary>クエスト種別：イベント</summary>
		EVENT = 4
	}
    
    /// <summary>
    /// ボスデータ
    /// </summary>
    public class boss
    {
        /// <summary>ボスID</summary>
        public int bossId;
        /// <summary>ダメージ魔力</summary>
        public int hitMagicPower;
        /// <summary>討伐成功時の魔力</summary>
        public int winMagicPower;
		/// <summary>ボス戦攻撃モーション一覧</summary>
        public List<Attack> attackList;
        /// <summary>
        /// ボス戦表示モーション一覧
        /// </summary>
        public class Attack
        {
			/// <summary>攻撃ID</summary>
			public int attackId;
			/// <summary>攻撃種別</summary>
			public int attack;
			/// <summary>被害種別</summary>
            public int damage;
			/// <summary>討伐成功時の魔力</summary>
            public int winMagicPower;
        }   
    };

    /// <summary>
    /// モンスタークラス
    /// </summary>
    public class monster
    {
		/// <summary>モンスターID</summary>
        public int monsterId;
		/// <summary>討伐魔力</summary>
        public int magicPower;
		/// <summary>攻撃種別</summary>
        public int attack;
		/// <summary>被害種別</summary>
        public int damage;
    };
    
    /// <summary>
    /// 障害クラス
    /// </summary>
    public class obstruction
    {
		/// <summary>障害表示種類</summary>
        public int obstructionType;
		/// <summary>魔獣出現攻撃種別</summary>
        public int attack;
		/// <summary>動物被害種別</summary>
        public int damage;
    };

    public string GetClearConditionText()
    {
        return string.Empty;
    }
    
    public mstQuest() { }

    /// <summary>
    /// Fills every field from a quest JSON object and returns true when it completes. There is no
    /// try/catch, so a failed field read throws to the caller, and the fields set before it keep
    /// their new values.
    /// </summary>
    public bool ParseJSON(JSONObject jo)
    {
        // New lists are made on every call. Parsing the same object twice therefore replaces the
        // earlier bosses, monsters and obstructions instead of adding to them. A quest whose JSON
        // lacks one of the arrays ends up with an empty list, not null.
        bossList = new List<boss>();
        monsterList = new List<monster>();
        obstructionList = new List<obstruction>();

        questId = (int)jo.GetField("questId").n;
        stageId = (int)jo.GetField("stageId").n;
        areaId = (int)jo.GetField("areaId").n;
        worldId = (int)jo.GetField("worldId").n;
        questName = jo.GetField("questName").str;
        // The number is cast straight to the enum. A value with no named member, such as 7 for
        // questType or 250 for clearConditionType, is kept anyway and later prints as the bare
        // number.
        questType = (QUEST_TYPE)jo.GetField("questType").n;
        useActionPoint = (int)jo.GetField("useActionPoint").n;
        useContinueMagicCrystal = (int)jo.GetField("useContinueMagicCrystal").n;
        baseRewardExp = (int)jo.GetField("baseRewardExp").n;
        baseRewardMagicPower = (int)jo.GetField("baseRewardMagicPower").n;
        // The five separate JSON fields selectBoosterItemId1 to selectBoosterItemId5 are packed
        // into a new five-slot array at indexes 0 to 4. The new array replaces any array from an
        // earlier call.
        selectBoosterItemId = new int[5];
        selectBoosterItemId[0] = (int)jo.GetField("selectBoosterItemId1").n;
        selectBoosterItemId[1] = (int)jo.GetField("selectBoosterItemId2").n;
        selectBoosterItemId[2] = (int)jo.GetField("selectBoosterItemId3").n;
        selectBoosterItemId[3] = (int)jo.GetField("selectBoosterItemId4").n;
        selectBoosterItemId[4] = (int)jo.GetField("selectBoosterItemId5").n;
        clearConditionType = (CLEAR_CONDITION_TYPE)jo.GetField("clearConditionType").n;
        clearTimeLimit = (int)jo.GetField("clearTimeLimit").n;
        clearParam1 = (int)jo.GetField("clearParam1").n;
        clearParam2 = (int)jo.GetField("clearParam2").n;
        openConditionType = (int)jo.GetField("openConditionType").n;
        openTargetQuestId = (int)jo.GetField("openTargetQuestId").n;
        openParam1 = (int)jo.GetField("openParam1").n;
        // Three fixed drop slots are read as parallel type, id and count fields. Slot 1 is
        // dropType1, dropId1 and dropCnt1, and the same pattern holds for slots 2 and 3.
        dropType1 = (int)jo.GetField("dropType1").n;
        dropId1 = (int)jo.GetField("dropId1").n;
        dropCnt1 = (int)jo.GetField("dropCnt1").n;
        dropType2 = (int)jo.GetField("dropType2").n;
        dropId2 = (int)jo.GetField("dropId2").n;
        dropCnt2 = (int)jo.GetField("dropCnt2").n;
        dropType3 = (int)jo.GetField("dropType3").n;
        dropId3 = (int)jo.GetField("dropId3").n;
        dropCnt3 = (int)jo.GetField("dropCnt3").n;
        // The first-clear reward uses the same type, id and count layout as the drop slots, but in
        // its own three fields.
        completeDropType = (int)jo.GetField("completeDropType").n;
        completeDropId = (int)jo.GetField("completeDropId").n;
        completeDropCnt = (int)jo.GetField("completeDropCnt").n;
        animalTouchMagicPower = (int)jo.GetField("animalTouchMagicPower").n;
        animalCatchMagicPower = (int)jo.GetField("animalCatchMagicPower").n;

        // bossList is optional. Without the field the loop is skipped, and bossList stays the
        // empty list created at the top.
        if (jo.HasField("bossList"))
        {
            JSONObject bosses = jo.GetField("bossList");
            // bosses is read as a JSON array: Count gives its length and bosses[i] gives the i-th
            // boss object. An array of three bosses therefore yields three boss entries in the
            // same order.
            for (int i = 0; i < bosses.Count; i++)
            {
                boss boss = new boss();
                // The attack list is created before the optional attackList check, so a boss whose
                // JSON has no attacks still gets an empty list rather than null.
                boss.attackList = new List<boss.Attack>();

                boss.bossId = (int)bosses[i].GetField("bossId").n;
                boss.hitMagicPower = (int)bosses[i].GetField("hitMagicPower").n;
                boss.winMagicPower = (int)bosses[i].GetField("winMagicPower").n;

                if (bosses[i].HasField("attackList"))
                {
                    JSONObject attacks = bosses[i].GetField("attackList");
                    // Attacks are appended in array order, so index j in attackList matches
                    // position j in the JSON array.
                    for (int j = 0; j < attacks.Count; j++)
                    {
                        boss.Attack attack = new boss.Attack();
                        attack.attackId = (int)attacks[j].GetField("attackId").n;
                        attack.attack = (int)attacks[j].GetField("attack").n;
                        attack.damage = (int)attacks[j].GetField("damage").n;

                        boss.attackList.Add(attack);
                    }
                }
                
                bossList.Add(boss);
            }
        }

        // monsterList follows the same optional-array pattern. Each element becomes one monster
        // whose id, magic power, attack and damage are read by name.
        if (jo.HasField("monsterList"))
        {
            JSONObject monsters = jo.GetField("monsterList");
            for (int i = 0; i < monsters.Count; i++)
            {
                monster monster = new monster();
                monster.monsterId = (int)monsters[i].GetField("monsterId").n;
                monster.magicPower = (int)monsters[i].GetField("magicPower").n;
                monster.attack = (int)monsters[i].GetField("attack").n;
                monster.damage = (int)monsters[i].GetField("damage").n;
                
                monsterList.Add(monster);
            }
        }

        // obstructionList works the same way, building one obstruction per array element from
        // obstructionType, attack and damage.
        if (jo.HasField("obstructionList"))
        {
            JSONObject ostructions = jo.GetField("obstructionList");
            for (int i = 0; i < ostructions.Count; i++)
            {
                obstruction obstruction = new obstruction();
                obstruction.obstructionType = (int)ostructions[i].GetField("obstructionType").n;
                obstruction.attack = (int)ostructions[i].GetField("attack").n;
                obstruction.damage = (int)ostructions[i].GetField("damage").n;
                
                obstructionList.Add(obstruction);
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a multi-line dump with one " name = value" line per field, then a bracketed section
    /// for each list. It indexes selectBoosterItemId at 0 to 4, and only ParseJSON allocates that
    /// array, so calling this on an unparsed quest throws.
    /// </summary>
    public override string ToString()
    {
        string str = "{ ";
        str += " questId = " + questId + "\n";
        str += " stageId = " + stageId + "\n";
        str += " areaId = " + areaId + "\n";
        str += " worldId = " + worldId + "\n";
        str += " questName = " + questName + "\n";
        str += " questType = " + questType + "\n";
        str += " useActionPoint = " + useActionPoint + "\n";
        str += " useContinueMagicCrystal = " + useContinueMagicCrystal + "\n";
        str += " baseRewardExp = " + baseRewardExp + "\n";
        str += " baseRewardMagicPower = " + baseRewardMagicPower + "\n";
        str += " selectBoosterItemId1 = " + selectBoosterItemId[0] + "\n";
        str += " selectBoosterItemId2 = " + selectBoosterItemId[1] + "\n";
        str += " selectBoosterItemId3 = " + selectBoosterItemId[2] + "\n";
        str += " selectBoosterItemId4 = " + selectBoosterItemId[3] + "\n";
        str += " selectBoosterItemId5 = " + selectBoosterItemId[4] + "\n";
        str += " animalTouchMagicPower = " + animalTouchMagicPower + "\n";
        str += " animalCatchMagicPower = " + animalCatchMagicPower + "\n";

        str += " clearConditionType = " + clearConditionType + "\n";
        str += " clearTimeLimit = " + clearTimeLimit + "\n";
        str += " clearParam1 = " + clearParam1 + "\n";
        str += " clearParam2 = " + clearParam2 + "\n";
        str += " openConditionType = " + openConditionType + "\n";
        str += " openTargetQuestId = " + openTargetQuestId + "\n";
        str += " openParam1 = " + openParam1 + "\n";
        str += " dropType1 = " + dropType1 + "\n";
        str += " dropId1 = " + dropId1 + "\n";
        str += " dropCnt1 = " + dropCnt1 + "\n";
        str += " dropType2 = " + dropType2 + "\n";
        str += " dropId2 = " + dropId2 + "\n";
        str += " dropCnt2 = " + dropCnt2 + "\n";
        str += " dropType3 = " + dropType3 + "\n";
        str += " dropId3 = " + dropId3 + "\n";
        str += " dropCnt3 = " + dropCnt3 + "\n";
        str += " completeDropType = " + completeDropType + "\n";
        str += " completeDropId = " + completeDropId + "\n";
        str += " completeDropCnt = " + completeDropCnt + "\n";
        str += " animalTouchMagicPower = " + animalTouchMagicPower + "\n";
        str += " animalCatchMagicPower = " + animalCatchMagicPower + "\n";

        // The null checks matter only for a quest that was never parsed. After ParseJSON the lists
        // are non-null, so every section prints, with just the brackets when a list is empty.
        if (bossList != null)
        {
            str += " bossList:\n";
            str += " [\n";
            
            // Each boss prints its id and its two magic power values. Its attackList is not
            // included in the dump.
            foreach (boss boss in bossList)
            {
                str += "  bossId=" + boss.bossId + "\n";
                str += "  hitMagicPower=" + boss.hitMagicPower + "\n";
                str += "  winMagicPower=" + boss.winMagicPower + "\n";
            }
            str += " ]\n";
        }

        if (monsterList != null)
        {
            str += " monsterList:\n";
            str += " [\n";
            
            foreach (monster monster in monsterList)
            {
                str += "  monsterId=" + monster.monsterId + "\n";
                str += "  magicPower=" + monster.magicPower + "\n";
                str += "  attack=" + monster.attack + "\n";
                str += "  damage=" + monster.damage + "\n";
            }
            str += " ]\n";
        }

        if (obstructionList != null)
        {
            str += " obstructionList:\n";
            str += " [\n";
            
            foreach (obstruction obstruction in obstructionList)
            {
                str += "  obstructionType=" + obstruction.obstructionType + "\n";
                str += "  attack=" + obstruction.attack + "\n";
                str += "  damage=" + obstruction.damage + "\n";
            }
            str += " ]\n";
        }

        str += "},\n";
        return str;
    }
};

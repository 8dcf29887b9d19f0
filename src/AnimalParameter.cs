/*
 * Per-animal tuning data edited in the inspector: activity values, escape distance and speed
 * multiplier, speed tables, and lists of id–weight pairs for actions and for thrown monsters,
 * blockers and stage items. The class holds data only, with no logic of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalParameter : MonoBehaviour
{
    /// <summary>
    /// Pairs an action id with an integer prob value; the three classes below use the same pattern
    /// for monsters, blocker prefab names and stage items.
    /// </summary>
    [Serializable]
    public class ActionProb
    {
        public int actionId;
        public int prob;
    }

    [Serializable]
    public class ThrowMonsterProb
    {
        public int monsterId;
        public int prob;
    }

    [Serializable]
    public class ThrowBlockerProb
    {
        public string prefabName;
        public int prob;
    }

    [Serializable]
    public class ThrowStageItemProb
    {
        public int stageItemId;
        public int prob;
    }

    public int animalId;

    [Header("ACTIVITY")]
    public float ActivityNormalNormal;
    public float ActivityNormalTouch;
    public float ActivityLastNormal;
    public float ActivityLastTouch;

    [Header("ESCAPE")]
    public float AnimalDistanceEscape = 40f;
    public float AnimalSpeedEscapeMultiplier = 1.8f;
    
    [Header("SPEED TABLES")]
    public float[] SpeedNormalTable = new float[] { 5 };
    public float[] SpeedTouchTable = new float[] { 6 };

    [Header("ACTION PROB TABLE")]
    public List<ActionProb> ActionProbNormalTable;
    public List<ActionProb> ActionProbLastTable;

    [Header("THROW ANIMAL PROB TABLE")]
    public List<ThrowMonsterProb> ThrowMonsterProbTable;

    [Header("THROW BLOCKER PROB TABLE")]
    public List<ThrowBlockerProb> ThrowBlockerProbTable;

    [Header("THROW STAGE ITEM PROB TABLE")]
    public List<ThrowStageItemProb> ThrowStageItemProbTable;

    [Header("OPTIONAL DATA")]
    public int[] optionValue;

}

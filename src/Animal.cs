/*
 * Moves a chased character along a spline course, keeps it ahead of the player, and periodically
 * throws blockers, monsters or stage items near itself or the player. Initialize places it from
 * the quest, loads the prefabs named in its parameter tables, and loads a voice set. UpdateFrame
 * then runs each frame: it picks a speed limit from tables indexed by touchCount, adjusts speed,
 * pushes the animal back ahead when the player catches up, moves along the spline, and calls Think
 * to set and clamp sideways position. Think picks a weighted action, and the Throw methods spawn
 * MonsterBullets under a shared node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Animal : CharactorBase
{
    /// <summary>
    /// One entry of the action lookup: the point the throw is placed around, the side of that
    /// point, and what is thrown.
    /// </summary>
    private class ActionData
    {
        public enum TARGET
        {
            ANIMAL,		//自分
            PLAYER,		//プレイヤー
            /// <summary>
            /// In calcTargetPositiotn, COURSE uses this animal's own spline distance with a zero
            /// sideways offset.
            /// </summary>
            COURSE,
        };
        public enum WHERE
        {
            FORWARD,	//前
            BACK,		//後ろ
            /// <summary>
            /// calcTargetPositiotn adds no offset for UP or DOWN, so they land on the spline point
            /// itself plus the target's lane offset.
            /// </summary>
            UP,			//上
            DOWN,		//下
            LEFT,		//左
            RIGHT,		//右
            /// <summary>
            /// NONE adds neither a distance nor a sideways offset in calcTargetPositiotn.
            /// </summary>
            NONE,
        };
        public enum ACTION
        {
            THROW_BLOCKER,
            THROW_MONSTER,
            THROW_ITEM,
            MAGIC_ATTACK,
            OBJECT_ACTIVATE,
        };
        public TARGET target;
        public WHERE where;
        public ACTION action;
        public ActionData(TARGET target, WHERE where, ACTION action)
        {
            this.target = target;
            this.where = where;
            this.action = action;
        }
    }

    /// <summary>
    /// Highest touch-mode speed limit reached so far, so the limit cannot drop while the distance
    /// type stays TOUCH; set to 0 outside TOUCH mode and in DoStart.
    /// </summary>
    protected float speedTouchSuspend;
    /// <summary>
    /// Set to true when DoBoost starts an escape.
    /// </summary>
    protected bool catched;
    /// <summary>
    /// AnimalAction component on charactor, which receives the movement inputs and animation
    /// commands; fetched in Initialize and again lazily in IsInitialized.
    /// </summary>
    protected AnimalAction animalAction;

    //======================================================================//
    // CONFIG
    //======================================================================//
    [NonSerialized]
    [Header("CONFIG : ")]
    public int animalId;
    /// <summary>
    /// Tuning source; Initialize swaps in the quest object's AnimalParameter when one exists.
    /// </summary>
    public AnimalParameter animalParameter;

    //======================================================================//
    // SOUND
    //======================================================================//
    [Header("SOUND : ")]
    public string voiceSetName;
    /// <summary>
    /// Clip names played through voiceSet: voiceTouched when an escape starts, voiceAttack on every
    /// spawned throw and on ForceJump; soundEscape goes through AudioManager instead.
    /// </summary>
    public string voiceTouched;
    public string voiceAttack;
    public string soundEscape;
    protected AudioVoiceSet voiceSet;

    //======================================================================//
    // MonsterBullet
    //======================================================================//
    [Header("MonsterBullet : ")]
    public MonsterBullet prefabBullet;
    /// <summary>
    /// Parent object created in Initialize; every bullet spawned by MakeBullet is placed under it.
    /// </summary>
    GameObject bulletColoningNode;
    /// <summary>
    /// Prefabs loaded in Initialize from the parameter tables; the Throw methods search these
    /// lists, not Resources, when spawning.
    /// </summary>
    protected List<ObjectBase> prefabMonsterList;
    protected List<ObjectBase> prefabBlockerList;
    protected List<ObjectBase> prefabStageItemList;

    /// <summary>
    /// Action ids from the parameter tables are 1-based indexes into this table (id n uses entry
    /// n-1). It holds three groups of twelve (blocker, monster, item), each with six sides around
    /// the animal and then six around the player. For example, id 1 throws a blocker ahead of the
    /// animal, and id 19 (index 18, the seventh of the monster group) throws a monster in front of
    /// the player.
    /// </summary>
    static ActionData[] ActionDataTable = {
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.UP,      ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.UP,      ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_BLOCKER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.UP,      ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.UP,      ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_MONSTER),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.UP,      ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.ANIMAL, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.FORWARD, ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.BACK,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.UP,      ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.DOWN,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.LEFT,    ActionData.ACTION.THROW_ITEM),
        new ActionData(ActionData.TARGET.PLAYER, ActionData.WHERE.RIGHT,   ActionData.ACTION.THROW_ITEM),
    };

    public override void Initialize(mstQuest mstquest, QuestInfo questinfo)
    {
        // The base overload positions the animal on the quest's start spline, offset, direction
        // and initial distance.
        Initialize(questinfo.StartSpline, questinfo.StartOffset, questinfo.StartReverse, questinfo.AnimalInitDistance);
        // Keeps the id of the serialized parameter before a quest-specific AnimalParameter
        // replaces it; the id is then written into the quest's component so lookups by id stay the
        // same.
        animalId = animalParameter.animalId;
        AnimalParameter prm = questinfo.gameObject.GetComponent<AnimalParameter>();
        if (prm != null) {
            animalParameter = prm;
            animalParameter.animalId = animalId;
        }
        // Checked once per Initialize; when active, UpdateFrame cuts movement per frame by 10%.
        booster700003 = gameSceneController.isBoosterActive(700003);
        animalAction = charactor.GetComponent<AnimalAction>();

        //弾を格納するオブジェクトを作成
        bulletColoningNode = new GameObject("bulletCloningNode");
        // The first action needs 3 seconds of countdown, and Think only counts down while all of
        // its gating checks pass.
        actionWait = 3.0f;
        //動き設定を読み込む
        prefabMonsterList = new List<ObjectBase>();
        prefabBlockerList = new List<ObjectBase>();
        prefabStageItemList = new List<ObjectBase>();
        // Prefabs are resolved by naming convention: Monster/Monster{monsterId},
        // Blocker/{prefabName} and Item/Item_{stageItemId}. Entries whose prefab is not found are
        // skipped, so a later weighted pick that lands on such an entry spawns nothing.
        if (animalParameter.ThrowMonsterProbTable != null) {
            foreach (var tm in animalParameter.ThrowMonsterProbTable) {
                string prefabName = "Monster" + tm.monsterId;
                //prefabを探す
                ObjectBase prefabObject = Resources.Load<ObjectBase>("Monster/" + prefabName);
                if (prefabObject != null) {
                    prefabMonsterList.Add(prefabObject);
                }
            }
        }
        if (animalParameter.ThrowBlockerProbTable != null) {
            foreach (var tm in animalParameter.ThrowBlockerProbTable) {
                string prefabName = tm.prefabName;
                //prefabを探す
                ObjectBase prefabObject = Resources.Load<ObjectBase>("Blocker/" + prefabName);
                if (prefabObject != null) {
                    prefabBlockerList.Add(prefabObject);
                }
            }
        }
        if (animalParameter.ThrowStageItemProbTable != null) {
            foreach (var tm in animalParameter.ThrowStageItemProbTable) {
                string prefabName = "Item_" + tm.stageItemId;
                //prefabを探す
                ObjectBase prefabObject = Resources.Load<ObjectBase>("Item/" + prefabName);
                if (prefabObject != null) {
                    prefabStageItemList.Add(prefabObject);
                }
            }
        }

        //ボイスセットを読み込む
        voiceSet = new AudioVoiceSet();
        voiceSet.Load(voiceSetName);
    }

    public override bool IsInitialized()
    {
        // Also requires the AnimalAction component, retrying GetComponent so the component is
        // found even if it appeared after Initialize.
        if(base.IsInitialized() == false) {
            return false;
        }
        if (animalAction == null) {
            animalAction = charactor.GetComponent<AnimalAction> ();
        }
        return animalAction != null;
    }

    /// <summary>
    /// Runtime state exposed in the inspector; bEscaping is true from DoBoost until distance
    /// exceeds AnimalDistanceEscape.
    /// </summary>
    [Header("DEBUG")]
    public bool bEscaping;
    /// <summary>
    /// Distance the animal is kept ahead of the player when caught up; UpdateFrame divides it by
    /// the spline length to turn it into a normalized offset.
    /// </summary>
    public float animalLead = 2.0f;
    public float distance;
    public float speed_limit;
    /// <summary>
    /// Incremented once per escape in DoBoost; used as the index into both speed tables.
    /// </summary>
    public int touchCount;
    public bool actionActive;
    public bool booster700003;
    /// <summary>
    /// Seconds left before Think rolls the next action.
    /// </summary>
    float actionWait;

    //更新開始
    protected override void OnAwake()
    {
    }
    protected override void OnStart()
    {
    }
    protected override void OnFixedUpdate()
    {
    }
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Returns SpeedNormalTable[touch], with touch past the end clamped to the last entry; for
    /// example, a 3-entry table and touch 5 return entry 2. The table must be non-empty and touch
    /// non-negative. Returns 5 when there are no parameters.
    /// </summary>
    public float GetSpeedNormal(int touch)
    {
        if (animalParameter != null)
        {
            if (touch > (animalParameter.SpeedNormalTable.Length-1)) {
                touch = (animalParameter.SpeedNormalTable.Length - 1);
            }
            return animalParameter.SpeedNormalTable[touch];
        }
        return 5.0f;
    }

    /// <summary>
    /// Same lookup and clamping as GetSpeedNormal, but on SpeedTouchTable.
    /// </summary>
    public float GetSpeedTouch(int touch)
    {
        if (animalParameter != null)
        {
            if (touch > (animalParameter.SpeedTouchTable.Length - 1)) {
                touch = (animalParameter.SpeedTouchTable.Length - 1);
            }
            return animalParameter.SpeedTouchTable[touch];
        }
        return 5.0f;
    }

    public override void UpdateFrame(float deltaTime)
    {
        //スプラインパス上を移動する
        if (this.enableUpdate && this.enableControl)
        {
            //プレイヤー取得
            Player player = gameSceneController.player;
            //distance取得
            distance = gameSceneController.GetDistance();

            //移動速度
            animalAction.Forward_float = 1.0f;
            animalAction.Rotate_float = 0.0f;
            //最高速度
            if (gameSceneController.GetDistanceType() == DISTANCE_TYPE.TOUCH) {
                //前に強制移動するタイミングなら最高速度変更
                speed_limit = GetSpeedTouch(this.touchCount);
                if (speed_limit < speedTouchSuspend) {
                    speed_limit = speedTouchSuspend;
                } else {
                    speedTouchSuspend = speed_limit;
                }
            } else {
                speed_limit = GetSpeedNormal(this.touchCount);
                speedTouchSuspend = 0;
            }
            //エスケープの時は追いつかれないようにスピード調整
            if (bEscaping) {
                float speed_limit_escape = player.speed * animalParameter.AnimalSpeedEscapeMultiplier;
                if (speed_limit < speed_limit_escape)
                {
                    speed_limit = speed_limit_escape;
                }
                if (distance > animalParameter.AnimalDistanceEscape)
                {
                    bEscaping = false;
                    this.speed = this.speed_limit = GetSpeedNormal(this.touchCount);
                    this.animalAction.DoBoost(false);
                }
            }
            //速度調整
            if (this.speed > this.speed_limit)
            {
                this.speed = Mathf.Lerp(this.speed, this.speed_limit, deltaTime);
            }
            else
            {
                this.speed = this.speed_limit;
            }
            // Divides by the spline length to express speed in the normalized spline-offset units
            // passed to MoveOnSpline.
            float movement_per_frame = speed / this.spline.Length;

            //プレイヤーが追いついてくる時はペースアップ
            if (bEscaping == false) {
                bool youLose = false;
                // On the same spline and direction, normalized offsets are compared with the
                // player's pushed forward by the lead fraction. Example forward: length 100 and
                // lead 2 give 0.02; a player at 0.50 becomes 0.52, which is more than an animal at
                // 0.51, so the next offset becomes the player's offset plus 0.02.
                if (player.spline == this.spline && player.splineReverse == this.splineReverse) {
                    //同じコースの時
                    float player_offset = (animalLead / player.spline.Length);
                    float offset_1 = player.splineStartOffset + player.splineOffset;
                    float offset_2 = this.splineStartOffset + this.splineOffset;
                    if (player.splineReverse) {
                        offset_1 -= player_offset;
                        if (offset_1 < offset_2) {
                            this.splineOffsetNext = player.splineOffset - player_offset;
                            this.splitMileage = player.splitMileage + animalLead;
                            youLose = true;
                        }
                    } else {
                        offset_1 += player_offset;
                        if (offset_1 > offset_2) {
                            this.splineOffsetNext = player.splineOffset + player_offset;
                            this.splitMileage = player.splitMileage + animalLead;
                            youLose = true;
                        }
                    }
                    // Both mileages are reset and the start offsets aligned, because the new
                    // offset set above is taken from the player's offset and so is relative to the
                    // player's start.
                    if (youLose) {
                        //スプライン切り替わり
                        this.totalMileage = player.totalMileage = 0;
                        this.splineStartOffset = player.splineStartOffset;
                    }
                } else {
                    //別のコースの時
                    float mileage_1 = player.GetMileage() + animalLead;
                    float mileage_2 = GetMileage();
                    if (mileage_2 < mileage_1) {
                        SetMileage(mileage_1);
                        youLose = true;
                    }
                }
                // Speed is only raised here, never lowered; a catch-up raises it to at least the
                // player's speed.
                float speed_lim = this.speed;
                if (youLose) {
                    speed_lim = player.speed;
                }
                if (this.speed < speed_lim) {
                    this.speed = speed_lim;
                }
            }
            if (booster700003) {
                movement_per_frame *= 0.9f;
            }

            this.MoveOnSpline(movement_per_frame, deltaTime, false);
        }

        //移動制御
        if (this.animalAction != null) {
            //横方向移動制限
            Vector3 pos = this.animalAction.transform.localPosition;

            Think(ref pos);

            // Clamps x to 90% of half the lane span, rounded down to whole lanes: LaneMax 5 and
            // LaneWidth 2 give 2*2*0.9 = 3.6.
            float posMaxX = (config.LaneMax >> 1) * config.LaneWidth * 0.9f;
            if (pos.x < -posMaxX) {
                pos.x = -posMaxX;
            }
            if (pos.x > posMaxX) {
                pos.x = posMaxX;
            }
            this.animalAction.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// The result of the animation call is ignored; the same pattern is used in the other Do
    /// methods.
    /// </summary>
    public override void DoIntro(int type)
    {
        if(this.animalAction != null)
        {
            if(this.animalAction.DoIntroDemo(type))
            {
            }
        }
    }

    public override void DoStart()
    {
        // Restarts at the first normal-speed entry and clears the touch ratchet and escape state.
        this.speed = this.GetSpeedNormal(0);
        this.speedTouchSuspend = 0;
        this.bEscaping = false;
        if(this.animalAction != null)
        {
            if(this.animalAction.DoStart())
            {
            }
        }
    }

    public override void DoContinue()
    {
        if(this.animalAction != null)
        {
            if(this.animalAction.DoContinue())
            {
            }
        }
    }

    public override void DoJump(float power)
    {
        if(this.animalAction != null)
        {
            // A power of 0 means the default jumpPower.
            if (power == 0)
            {
                power = jumpPower;
            }
            this.animalAction.DoJump(power);
        }
    }

    public override void ForceJump(float jumpPower, float jumpSpeed)
    {
        animalAction.ForceJump(jumpPower);
        // Speed is set directly; the next UpdateFrame eases it back down if it is above the limit.
        this.speed = jumpSpeed;
        // ボイスを再生
        if (voiceSet != null && voiceAttack != null) {
            voiceSet.Play(voiceAttack, 0f);
        }
    }

    public override void DoSliding()
    {
        if(this.animalAction != null)
        {
            if(this.animalAction.DoSliding())
            {
            }
        }
    }

    public override void DoBoost()
    {
        // An escape only starts when one is not already running, so touches during an escape do
        // not raise touchCount again; the higher touchCount moves later speed lookups to the next
        // table entry.
        if (!bEscaping)
        {
            //逃げ開始
            touchCount++;
            bEscaping = true;
            catched = true;
            this.speed = gameSceneController.player.speed * animalParameter.AnimalSpeedEscapeMultiplier;
            if (this.animalAction != null)
            {
                // Plays the damage reaction and then switches the animation into boost;
                // UpdateFrame calls DoBoost(false) when the escape ends.
                this.animalAction.DoDamage(0);
                this.animalAction.DoBoost(true);
            }
            // 逃げる音を再生
            AudioManager.Instance.PlaySE(soundEscape, 0f);
            // アタックボイスを再生
            if (voiceSet != null && voiceTouched != null) {
                voiceSet.Play(voiceTouched, 0f);
            }
        }
    }

    public override void DoWin()
    {
        // 操作を無効化
        this.enableControl = false;
        this.animalAction.Forward_float = 0.0f;
        this.animalAction.Rotate_float = 0.0f;
        this.speed = 0;
        if (this.animalAction != null)
        {
            if (this.animalAction.DoWin())
            {
            }
        }
    }

    public override void DoLose()
    {
        // 操作を無効化
        this.enableControl = false;
        this.animalAction.Forward_float = 0.0f;
        this.animalAction.Rotate_float = 0.0f;
        this.speed = 0;
        if (this.animalAction != null)
        {
            if (this.animalAction.DoLose())
            {
            }
        }
    }

    public override void OnTouch()
    {
        if (gameSceneController != null)
        {
            // Touch handling is left to the scene controller, which may in turn call DoBoost.
            gameSceneController.OnTouchAnimal();
        }
    }

    public override void OnCatch()
    {
    }

    /// <summary>
    /// Returns true only when an action was rolled and dispatched. The countdown only advances
    /// while control is on, no escape runs, parameters exist, actionActive is set, the animal
    /// shares the player's spline and it is on the ground; time spent escaping or airborne does not
    /// count.
    /// </summary>
    protected virtual bool Think(ref Vector3 pos)
    {
        if (!enableControl) return false;

        if (bEscaping) return false;
        if (animalParameter == null) return false;
        
        if (!actionActive) return false;
        if (this.spline != gameSceneController.player.spline) return false;

        //スプライン上に乗ってないので行動しない
        if (!animalAction.IsOnGround()) return false;
        // When the countdown crosses zero it reloads from one of four activity values, chosen by
        // distance type and by whether this is the last course. A value of zero or less stops
        // further actions, because the countdown is only entered while positive.
        if (actionWait > 0) {
            actionWait -= Time.deltaTime;
            if (actionWait <= 0) {
                //次の行動待ち時間
                DISTANCE_TYPE distanceType = gameSceneController.GetDistanceType();
                //最終コース判定
                int winCount = gameSceneController.winCount;
                int winTarget = gameSceneController.winTarget;
                // Last course when winCount reaches winTarget-1; with winTarget 3 that is winCount
                // 2 and above.
                bool isLast = winCount >= (winTarget-1);
                if (distanceType == DISTANCE_TYPE.TOUCH)
                {
                    actionWait = (isLast) ? animalParameter.ActivityLastTouch : animalParameter.ActivityNormalTouch;
                }
                else
                {
                    actionWait = (isLast) ? animalParameter.ActivityLastNormal : animalParameter.ActivityNormalNormal;
                }

                // Exceptions during selection or throwing are swallowed; actionWait has already
                // been reloaded, so the next try waits a full interval.
                try
                {
                    //1パス目:行動塊ごとに乱数計算
                    List<AnimalParameter.ActionProb> table = (isLast) ? animalParameter.ActionProbLastTable : animalParameter.ActionProbNormalTable;
                    if (table != null)
                    {
                        //1パス目:確率の合計を取る
                        int prob_sum = 0;
                        foreach (var t in table)
                        {
                            prob_sum += t.prob;
                        }
                        if (prob_sum > 0)
                        {
                            int action = 0;
                            // Weighted pick: Random.Range with ints excludes prob_sum, and weights
                            // are subtracted until the value goes negative. With probs [30, 50,
                            // 20] and a roll of 45: 45-30 = 15, 15-50 = -35, so the second entry
                            // wins. Entries with weight 0 cannot be chosen.
                            int rand_value = UnityEngine.Random.Range(0, prob_sum);
                            foreach (var t in table)
                            {
                                rand_value -= t.prob;
                                if (rand_value < 0)
                                {
                                    action = t.actionId;
                                    break;
                                }
                            }
                            // Ids of 0 or above 36 (the table length) do nothing, and Think
                            // returns false.
                            if (action > 0 && action <= ActionDataTable.Length)
                            {
                                ActionData actionData = ActionDataTable[action - 1];
                                switch (actionData.action)
                                {
                                    case ActionData.ACTION.THROW_BLOCKER:
                                        ThrowBlocker(actionData.target, actionData.where);
                                        break;
                                    case ActionData.ACTION.THROW_MONSTER:
                                        ThrowMonster(actionData.target, actionData.where);
                                        break;
                                    case ActionData.ACTION.THROW_ITEM:
                                        ThrowItem(actionData.target, actionData.where);
                                        break;
                                }
                                // Returns true even when the chosen throw finds no prefab and
                                // spawns nothing.
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        return false;
    }
	
    /// <summary>
    /// Weighted pick over the blocker table, as in Think, then a match by asset name among the
    /// loaded blocker prefabs; blockers spawn with the spawn effect.
    /// </summary>
    void ThrowBlocker(ActionData.TARGET target, ActionData.WHERE where)
    {
        if (animalParameter.ThrowBlockerProbTable != null)
        {
            //1パス目:確率の合計を取る
            int prob_sum = 0;
            foreach (var t in animalParameter.ThrowBlockerProbTable)
            {
                prob_sum += t.prob;
            }
            if (prob_sum > 0)
            {
                //2パス目:ブロッカー選択
                string prefabName = null;
                int rand_value = UnityEngine.Random.Range(0, prob_sum);
                foreach (var t in animalParameter.ThrowBlockerProbTable)
                {
                    rand_value -= t.prob;
                    if (rand_value < 0)
                    {
                        prefabName = t.prefabName;
                        break;
                    }
                }
                if (prefabName != null)
                {
                    ObjectBase prefabObject = prefabBlockerList.Find(o => o.name.Equals(prefabName));
                    if(prefabObject != null)
                    {
                        Vector3 position;
                        Quaternion rotation;
                        calcTargetPositiotn(target, where, out position, out rotation);
                        MakeBullet(prefabObject, position, rotation, true, MonsterBullet.BULLET_TYPE.BLOCKER);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same weighted pick over the monster table, matched by prefab id; monsterId 0 means nothing
    /// is thrown, and monsters spawn without the spawn effect.
    /// </summary>
    void ThrowMonster(ActionData.TARGET target, ActionData.WHERE where)
    {
        if (animalParameter.ThrowMonsterProbTable != null)
        {
            //1パス目:確率の合計を取る
            int prob_sum = 0;
            foreach (var t in animalParameter.ThrowMonsterProbTable)
            {
                prob_sum += t.prob;
            }
            if (prob_sum > 0)
            {
                //2パス目:モンスター選択
                int monsterId = 0;
                int rand_value = UnityEngine.Random.Range(0, prob_sum);
                foreach (var t in animalParameter.ThrowMonsterProbTable)
                {
                    rand_value -= t.prob;
                    if (rand_value < 0)
                    {
                        monsterId = t.monsterId;
                        break;
                    }
                }
                if (monsterId != 0)
                {
                    ObjectBase prefabObject = prefabMonsterList.Find(o => o.id == monsterId);
                    if(prefabObject != null)
                    {
                        Vector3 position;
                        Quaternion rotation;
                        calcTargetPositiotn(target, where, out position, out rotation);
                        MakeBullet(prefabObject, position, rotation, false, MonsterBullet.BULLET_TYPE.MONSTER);
                    }
                }
            }
        }
    }   
    /// <summary>
    /// Same weighted pick over the stage item table, matched by prefab id; stageItemId 0 means
    /// nothing is thrown, and items spawn with the spawn effect.
    /// </summary>
    void ThrowItem(ActionData.TARGET target, ActionData.WHERE where)
    {
        if (animalParameter.ThrowStageItemProbTable != null)
        {
            //1パス目:確率の合計を取る
            int prob_sum = 0;
            foreach (var t in animalParameter.ThrowStageItemProbTable)
            {
                prob_sum += t.prob;
            }
            if (prob_sum > 0)
            {
                //2パス目:アイテム選択
                int stageItemId = 0;
                int rand_value = UnityEngine.Random.Range(0, prob_sum);
                foreach (var t in animalParameter.ThrowStageItemProbTable)
                {
                    rand_value -= t.prob;
                    if (rand_value < 0)
                    {
                        stageItemId = t.stageItemId;
                        break;
                    }
                }
                if (stageItemId != 0)
                {
                    ObjectBase prefabObject = prefabStageItemList.Find(o => o.id == stageItemId);
                    if(prefabObject != null)
                    {
                        Vector3 position;
                        Quaternion rotation;
                        calcTargetPositiotn(target, where, out position, out rotation);
                        MakeBullet(prefabObject, position, rotation, true, MonsterBullet.BULLET_TYPE.ITEM);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works out where a thrown object lands. It takes a spline distance from the animal or the
    /// player, moves it by speed and by side, and samples this animal's spline. It then adds the
    /// target's sideways lane offset in the spline's frame.
    /// </summary>
    void calcTargetPositiotn(ActionData.TARGET target, ActionData.WHERE where, out Vector3 position, out Quaternion rotation)
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;

        //経路情報取得
        Spline path = this.spline;	//目標のパス情報
        // Normalized 0..1 distance along the spline, as used by GetPositionOnSpline below.
        float distance = GetClampedPos(0f);	//目標の経過距離
        float speed = this.speed;
        bool reverse = this.splineReverse;

        //ローカル位置初期化
        Vector3 pos = Vector3.zero;

        //目標位置取得
        switch (target)
        {
        case ActionData.TARGET.COURSE:
            break;
        case ActionData.TARGET.ANIMAL:
            pos = this.charactor.transform.localPosition;
            break;
        case ActionData.TARGET.PLAYER:
            Player player = gameSceneController.player;
            path = player.spline;
            distance = player.GetClampedPos(0f);
            reverse = player.splineReverse;
            pos = player.charactor.transform.localPosition;
            break;
        }

        //経過距離計算
        float speedOffset = speed / path.Length / (this.prefabBullet.speed / 2);
        switch (where)
        {
        case ActionData.WHERE.BACK:
            speedOffset -= 2 / path.Length;
            break;
        case ActionData.WHERE.FORWARD:
            speedOffset += 5 / path.Length;
            break;
        }
        distance += (reverse) ? -speedOffset : +speedOffset;
        // Looping splines wrap past the end (1.02 becomes 0.02); open ones stop at the ends.
        if (path.AutoClose)
        {
            distance = Mathf.Repeat(distance, 1.0f);
        }
        else
        {
            distance = Mathf.Clamp(distance, 0f, 1f);
        }

        //スプライン上の座標
        position = this.spline.GetPositionOnSpline (distance);
        rotation = this.spline.GetOrientationOnSpline (distance);

        if (reverse) {
            // Turns the orientation 180 degrees about up so it faces the direction of travel on
            // reversed splines.
            rotation = rotation * Quaternion.AngleAxis(180, Vector3.up);
        }

        switch (where)
        {
        case ActionData.WHERE.LEFT:
            // LEFT and RIGHT move the point one unit sideways in the oriented frame.
            position += rotation * Vector3.left * 1.0f;
            break;
        case ActionData.WHERE.RIGHT:
            position += rotation * Vector3.right * 1.0f;
            break;
        case ActionData.WHERE.UP:
            break;
        case ActionData.WHERE.DOWN:
            break;
        }

        //発射時の移動量を考慮
        float limitX = (config.LaneMax * config.LaneWidth) / 2;
        pos.x = Mathf.Clamp(pos.x, -limitX, limitX);
        pos.y = 0;
        pos.z = 0;
        position += rotation * pos;
    }
    void MakeBullet(ObjectBase prefabObject, Vector3 pos, Quaternion rot, bool showSpawnEffect, MonsterBullet.BULLET_TYPE type)
    {
        // Each throw creates a new bullet from prefabBullet; its Init gets the animal's world
        // position as the start, the landing pose, the thrown prefab, whether to show the spawn
        // effect, and the bullet type.
        MonsterBullet bullet = Instantiate<MonsterBullet>(prefabBullet);
        if (bullet != null) {
            bullet.gameObject.transform.parent = bulletColoningNode.transform;
            bullet.Init(this.charactor.transform.position, pos, rot, prefabObject, showSpawnEffect, type);
            bullet.gameObject.SetActive(true);

            // アタックボイスを再生
            if (voiceSet != null && voiceAttack != null) {
                voiceSet.Play(voiceAttack, 0f);
            }
        }
    }
}

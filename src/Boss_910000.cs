/*
 * Runs a boss that stays a set lead ahead of the player along the course spline and cycles through
 * lane moves and timed attacks until the player touches it. UpdateFrame keeps the lead and calls
 * Think, which picks actions on a timer and queues an attack that later spawns a seed, root or
 * branch object. Player hits raised through DoDamage count toward a stun. OnTouch starts a defeat
 * demo that OnUpdate steps through phases, while OnFixedUpdate drives both runners and
 * UpdateCamera steers the camera. Animation, voice and floor work go to the Boss_910000_Action
 * fetched in Initialize, which must run before the other methods.
 */
using UnityEngine;

public class Boss_910000 : CharactorBase
{
	#region Public member
	#endregion

	#region Private Member
	private Boss_910000_Action BossAction;
	/// <summary>
	/// Distance in world units the boss keeps ahead of the player. It is eased toward distaceNormal
	/// or distaceStun each frame and grown further during ESCAPE.
	/// </summary>
	private float lead;

	public GameObject onPlayfocusTarget;
	public GameObject onDemofocusTarget;
	[HeaderAttribute("Attack : ")]
	public Boss_910000_Attack_Roots prefabRoots;
	public Boss_910000_Attack_Branch prefabBranch;
	public Boss_910000_Attack_Seed prefabSeed;
	/// <summary>
	/// Hits since the last escape finished; reaching hitsStun stuns the boss.
	/// </summary>
	private int hitCount;
	public enum ACTON_TYPE{RANDOM_MOVE, MOVE_CENTER, MOVE_LEFT, MOVE_RIGHT, ATTACK_FORWARD, ATTACK_LEFT, ATTACK_RIGHT, ESCAPE, STUN, LOSE, HALT};
	public ACTON_TYPE actionType = ACTON_TYPE.RANDOM_MOVE;
	private enum ATTACK_TYPE {NONE, LOOK, SEED, ROOTS, BRANCH_L, BRANCH_R};
	private ATTACK_TYPE attackType;
	/// <summary>
	/// Seconds left before the queued attackType spawns its object.
	/// </summary>
	private float attackWait;
	private int attackCount;
	private float stunTimer;
	/// <summary>
	/// Think only picks a new action once this has run down to zero, so each action sets it to pace
	/// the next decision.
	/// </summary>
	private float thinkTimer;
	private float waitLaneChange;
	private float targetLane;
	public float distaceNormal = 10.0f;
	public float distaceStun = 1.5f;
	public float maxAttackDistance = 15.0f;
	public float speedNormal = 8.0f;
	public float speedStun = 1.0f;
	public int hitsStun = 3;
	/// <summary>
	/// Chooses where the boss goes after an ATTACK_FORWARD round: false goes left, true goes right.
	/// </summary>
	private bool nextSide = false;
	[SerializeField]
	private LayerMask floorMask;
	private bool isDefeatDemo = false;
	public AnimationClip demoCameraAnimation;
	private enum DEMO_PHASE {INIT, HIT, HIT2, WAIT, END, HALT};
	private DEMO_PHASE demoPhase;
	/// <summary>
	/// Seconds until the current demo phase runs; zero makes INIT run on the next OnUpdate.
	/// </summary>
	private float demoWait = 0.0f;
	private bool initCamera = false;
	#endregion

	#region For_MonoBehavior_functions
	#endregion

	#region For_CharactorBase_functions
	public override void Initialize(mstQuest mstquest, QuestInfo questinfo)
	{
		// The boss starts at the normal lead, which is passed to the base class for its first
		// placement.
		lead = distaceNormal;
		base.Initialize(questinfo.StartSpline, questinfo.StartOffset, questinfo.StartReverse, lead);
		BossAction = charactor.GetComponent<Boss_910000_Action>();
		BossAction.transform.localPosition = Vector3.zero;

		// カメラの追いかける対象を変更
		gameSceneController.cameraControl.focusTarget = onPlayfocusTarget;
		gameSceneController.cameraControl.isBossBattle = true;

		Player player = gameSceneController.player;
		player.limitLeft =  -(float)1;
		player.limitRight = +(float)1;

		// Each option is a KEY=VALUE string, e.g. "SPEED_STUN=2" sets speedStun to 2. Null entries
		// and entries that don't split into exactly two parts are skipped, and unknown keys are
		// ignored. A value that doesn't parse makes float.Parse or int.Parse throw.
		if(questinfo.option != null)
		{
			for(int i = 0; i < questinfo.option.Length; i++)
			{
				if(questinfo.option[i] == null){continue;}
				string[] s = questinfo.option[i].Split('=');
				if(s == null || s.Length != 2){continue;}
				if(s[0].Equals("SPEED_NORMAL")){speedNormal = float.Parse(s[1]);}
				if(s[0].Equals("SPEED_STUN")){speedStun = float.Parse(s[1]);}
				if(s[0].Equals("HITS_STUN")){hitsStun = int.Parse(s[1]);}
			}
		}
	}
	
	public override bool IsInitialized()
	{
		return BossAction.IsInitialized();
	}
	#endregion

	#region Boss_functions
	protected override void OnAwake()
	{

	}
	
	protected override void OnStart()
	{
		
	}
	
	protected override void OnUpdate()
	{
		// The defeat demo runs INIT, then HIT after 2.3 s, then END after 2.8 s or 1.2 s, and then
		// stops in HALT. A phase only runs once demoWait has counted down to zero.
		if (isDefeatDemo == true)
		{
			demoWait -= Time.deltaTime;
			if (demoWait <= 0.0f)
			{
				demoWait =  0.0f;

				switch (demoPhase)
				{
					case DEMO_PHASE.INIT:
						AudioManager.Instance.PlaySE("rq_se_050", 0.0f);
						gameSceneController.cameraControl.isDemoMode = true;
						// From here the camera is driven by UpdateCamera; initCamera makes its
						// first call start the demo camera animation.
						gameSceneController.cameraControl.externalControl = UpdateCamera;
						gameSceneController.player.DoSpecialAttack(10);
						BossAction.DoDamage(1);
						demoPhase = DEMO_PHASE.HIT;
						demoWait = 2.3f;
						initCamera = true;
						break;
						
					case DEMO_PHASE.HIT:
						demoPhase = DEMO_PHASE.END;
						BossAction.DoStun(false);
						BossAction.LookPlayer();
						AudioManager.Instance.PlaySE("rq_se_059", 0.0f);

						// winCount is not yet raised for this defeat, so +1 asks whether more wins
						// are still needed. For example, winCount 0 and winTarget 3 give 1 < 3, so
						// the 2.8 s line plays.
						if(gameSceneController.winCount + 1 < gameSceneController.winTarget)
						{
							BossAction.PlayVoice("rq_voi_bos001_006", 0.0f);
							demoWait = 2.8f;
						}
						else
						{
							BossAction.PlayVoice("rq_voi_bos001_004", 0.0f);
							demoWait = 1.2f;
						}
						break;
						
					case DEMO_PHASE.END:
						demoPhase = DEMO_PHASE.HALT;
						gameSceneController.ExitDemoScene();
						gameSceneController.OnDefeatBoss(id);
						isDefeatDemo = false;
						gameSceneController.cameraControl.isDemoMode = false;
						gameSceneController.cameraControl.cam_previous_state = -1;
						gameSceneController.cameraControl.StopAnimation();
						gameSceneController.cameraControl.focusTarget = onPlayfocusTarget;
						gameSceneController.cameraControl.externalControl = null;
						gameSceneController.player.invincibility = false;
						gameSceneController.player.invincibleTimer = 2.0f;
						
						// If wins are still short of the target, ESCAPE makes the boss rebuild its
						// lead and then start a new attack cycle.
						if(gameSceneController.winCount < gameSceneController.winTarget)
						{
							actionType = ACTON_TYPE.ESCAPE;// 逃げを再開
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// Called by the camera while externalControl points here. The first call starts the demo
	/// animation and focuses on the player, and every call pins the camera to onDemofocusTarget's
	/// position and rotation.
	/// </summary>
	private void UpdateCamera(camera_game_script controller)
	{
		if (initCamera == true)
		{
			initCamera = false;
			controller.PlayAnimation(demoCameraAnimation);
			controller.focusTarget = (gameSceneController.player.cameraFocusTarget);
		}
		
		controller.transform.position = onDemofocusTarget.transform.position;
		controller.transform.rotation = onDemofocusTarget.transform.rotation;
	}

	protected override void OnFixedUpdate()
	{
		if (isDefeatDemo == true)
		{
			// World speed is divided by spline length to get a rate per spline length, e.g. 5
			// units/s on a 500-unit spline gives 0.01.
			float speed = 5.0f / spline.Length;
			if(demoPhase == DEMO_PHASE.END)
			{
				// winCount is raised only when END runs, so +1 counts this defeat, as at HIT.
				if(gameSceneController.winCount + 1 < gameSceneController.winTarget)
				{
					// 逃げ
					float distance = gameSceneController.GetDistance();
					if(distance < distaceNormal)
					{
						speed = 10.0f / spline.Length;
					}
				}

			}
			
			// Boss and player both advance at 5 units per second, so both keep running during the
			// demo.
			MoveOnSpline(speed, Time.deltaTime);
			gameSceneController.player.MoveOnSpline(5.0f / gameSceneController.player.spline.Length, Time.deltaTime);
		}
	}
	#endregion

	#region AI
	public override void UpdateFrame(float deltaTime)
	{
		Player player = gameSceneController.player;
		Vector3 pos = charactor.transform.localPosition;

		float distance = gameSceneController.GetDistance();

		// Runs only while update and control are both enabled. DoLose clears enableControl, so
		// after a loss none of this runs until it is set again.
		if(enableUpdate && enableControl)
		{
			
			if(actionType == ACTON_TYPE.STUN)
			{
				// Using Time.deltaTime as the Lerp weight eases lead by a fraction of the gap each
				// frame. At 60 fps, a lead of 10 moving toward 1.5 drops by about 0.14 in the
				// first frame.
				lead = Mathf.Lerp(lead, distaceStun, Time.deltaTime);
				speed = speedStun;
			}
			else if(actionType == ACTON_TYPE.LOSE)
			{
				lead = Mathf.Lerp(lead, distaceStun, Time.deltaTime);
				speed = 0.0f;
			}
			else
			{
				lead = Mathf.Lerp(lead, distaceNormal, Time.deltaTime);
				speed = speedNormal;
			}
			
			// speed is the base-class field that Think also reads to set the forward animation
			// value.
			float splineSpeed = speed / spline.Length;

			bool split = false;
			// The boss is pushed forward so it never falls behind the player's position plus lead.
			// How that is checked depends on whether both share the same spline and direction.
			if(player.spline == this.spline && player.splineReverse == this.splineReverse)
			{
				// 同じ道を走っている
				float paddingPos = lead / player.spline.Length;
				float playerPos = player.splineStartOffset + player.splineOffset;
				float enemyPos  = this.splineStartOffset + this.splineOffset;
				if(player.splineReverse)
				{
					playerPos -= paddingPos;
					if(playerPos < enemyPos)
					{
						splineOffsetNext = player.splineOffset - paddingPos;
						
						splitMileage = player.splitMileage + lead;
						split = true;		
					}
				}
				else
				{
					playerPos += paddingPos;
					if(playerPos > enemyPos)
					{
						splineOffsetNext = player.splineOffset + paddingPos;
						
						splitMileage = player.splitMileage + lead;
						split = true;
					}
				}
				if(split == true)
				{
					// player の現在位置 == enemy の現在位置
					this.totalMileage = player.totalMileage = 0.0f;
					this.splineStartOffset = player.splineStartOffset;
				}
			}
			else
			{
				// 別の道を走っている (player からみてどの位置にいるか)
				float playerTotalMileage = player.GetMileage() + lead;
				float enemyTotalMileage  = this.GetMileage();
				if(enemyTotalMileage < playerTotalMileage)
				{
					this.SetMileage(playerTotalMileage);// Enemy を Player の前方へ配置
					split = true;
				}
			}

			
			MoveOnSpline(splineSpeed, deltaTime);
		
			// Think edits pos.x in place, and the result is written back to the character's local
			// position.
			Think(ref pos);

			charactor.transform.localPosition = pos;

		}
	}
	
	protected void Think(ref Vector3 pos)
	{
		if(isDefeatDemo == true)
		{
			return;
		}

		// Half the lane count, rounded down, times the lane width. For example, 5 lanes of width 2
		// give 2 × 2 = 4, so the lateral position is clamped to ±4.
		float laneMaxWidth = (( config.LaneMax >> 1 ) * (config.LaneWidth));
		float distance = gameSceneController.GetDistance();
		// All timers in Think use Time.deltaTime, not UpdateFrame's deltaTime.
		thinkTimer -= Time.deltaTime;
		if(thinkTimer <= 0)
		{
			thinkTimer = 0;
			if(enableControl == true)
			{
				switch(actionType)
				{
				// While thinkTimer is zero this runs every frame. Integer Random.Range excludes
				// its max, so a new random lane is drawn every 1 s; with five lanes it is drawn
				// from -2 to 2.
				case ACTON_TYPE.RANDOM_MOVE:
					waitLaneChange -= Time.deltaTime;
					if(waitLaneChange < 0)
					{
						waitLaneChange = (float)UnityEngine.Random.Range(1, 2);
						targetLane = (float)UnityEngine.Random.Range(0, config.LaneMax) - (float)(config.LaneMax >> 1);
					}
					break;
				// The attack cycle runs MOVE_LEFT, three ATTACK_LEFT, MOVE_CENTER and three
				// ATTACK_FORWARD. It continues with MOVE_RIGHT, three ATTACK_RIGHT, MOVE_CENTER
				// and three ATTACK_FORWARD, then returns to MOVE_LEFT.
				case ACTON_TYPE.MOVE_CENTER:
					targetLane = 0;
					actionType = ACTON_TYPE.ATTACK_FORWARD;
					attackCount = 0;
					thinkTimer = 2;
					break;
					
				case ACTON_TYPE.ATTACK_FORWARD:
					if(distance <= maxAttackDistance)
					{
						// DoAttack succeeds only while the animator is in its walk state. On
						// failure thinkTimer stays zero, so the attack is retried on the next
						// frame.
						if(BossAction.DoAttack(2)) {
							BossAction.PlayVoice("rq_voi_bos001_002", 1.0f);
							BossAction.PlaySound("rq_se_050", 1.0f);
							attackType = ATTACK_TYPE.SEED;
							attackWait = 1.0f;// seed がとんでくる
						
							thinkTimer = 5;
							// attackCount counts successful attacks in this round; the third moves
							// on to the side chosen by nextSide.
							if(++attackCount >= 3)
							{
								actionType = nextSide ? ACTON_TYPE.MOVE_RIGHT : ACTON_TYPE.MOVE_LEFT;
							}
						}
					}
					else{thinkTimer = 1;}// 攻撃範囲外なら再考
					break;
					
				case ACTON_TYPE.MOVE_LEFT:
					targetLane = -2;
					// The switch waits until the boss has eased past one and a half lanes toward
					// lane -2, e.g. x below -3 with a lane width of 2.
					if(pos.x < -(config.LaneWidth * 1.5f))
					{
						actionType = ACTON_TYPE.ATTACK_LEFT;
						thinkTimer = 2;
						attackCount = 0;
					}
					break;
					
				case ACTON_TYPE.ATTACK_LEFT:
					if(distance <= maxAttackDistance)
					{
						if(BossAction.DoAttack(0)) {
							BossAction.PlayVoice("rq_voi_bos001_002", 1.0f);
							BossAction.PlaySound("rq_se_050", 1.0f);
							attackType = ((UnityEngine.Random.Range(0, 2) == 0) ? ATTACK_TYPE.ROOTS : ATTACK_TYPE.BRANCH_L);
							attackWait = 2.0f;
						
							// After two wins the boss attacks every 2.5 s instead of every 4 s.
							thinkTimer = (gameSceneController.winCount >= 2) ? 2.5f : 4;
							if(++attackCount >= 3)
							{
								nextSide = true;
								actionType = ACTON_TYPE.MOVE_CENTER;
								thinkTimer = 2;
							}
						}
					}
					else{thinkTimer = 1;}// 攻撃範囲外なら再考
					break;
					
				case ACTON_TYPE.MOVE_RIGHT:
					targetLane = +2;
					if(pos.x > (config.LaneWidth * 1.5f))
					{
						actionType = ACTON_TYPE.ATTACK_RIGHT;
						thinkTimer = 2;
						attackCount = 0;
					}
					break;
					
				case ACTON_TYPE.ATTACK_RIGHT:
					if(distance <= maxAttackDistance)
					{
						if(BossAction.DoAttack(1)) {
							BossAction.PlayVoice("rq_voi_bos001_002", 1.0f);
							BossAction.PlaySound("rq_se_050", 1.0f);
							attackType = ((UnityEngine.Random.Range(0, 2) == 0) ? ATTACK_TYPE.ROOTS : ATTACK_TYPE.BRANCH_R);
							attackWait = 2.0f;
							
							thinkTimer = (gameSceneController.winCount >= 2) ? 2.5f : 4;
							if(++attackCount >= 3)
							{
								nextSide = false;
								actionType = ACTON_TYPE.MOVE_CENTER;
								thinkTimer = 2;
							}
						}
					}
					else{thinkTimer = 1;}// 攻撃範囲外なら再考
					break;
					
				// stunTimer only counts down on frames where thinkTimer is zero. A stun that lands
				// while thinkTimer is still set therefore lasts that much longer than its 8 s.
				case ACTON_TYPE.STUN:
					stunTimer -= Time.deltaTime;
					if(stunTimer <= 0)
					{
						targetLane = 0;
						stunTimer = 0;
						BossAction.DoStun(false);
						actionType = ACTON_TYPE.ESCAPE;
					}
					break;
					
				// lead grows 1 unit per second here, on top of UpdateFrame easing it toward
				// distaceNormal. Once it reaches distaceNormal, the hit and attack counts reset
				// and the cycle restarts at MOVE_LEFT.
				case ACTON_TYPE.ESCAPE:
					// 逃げ
					lead += 1.0f * Time.deltaTime;
					if(lead >= distaceNormal)
					{
						hitCount = 0;
						attackCount = 0;
						actionType = ACTON_TYPE.MOVE_LEFT;
					}
					break;
				}
			}
		}

		// A queued attack fires after its delay whatever thinkTimer is doing. It is then cleared,
		// so it spawns only once.
		if(attackType != ATTACK_TYPE.NONE)
		{
			if(attackWait > 0)
			{
				attackWait -= Time.deltaTime;
			}
			
			if(attackWait <= 0)
			{
				switch(attackType)
				{
				case ATTACK_TYPE.SEED:
					AttackSeed();
					break;
					
				case ATTACK_TYPE.ROOTS:
					AttackRoots();
					break;
					
				case ATTACK_TYPE.BRANCH_L:
					AttackBranch(true);
					break;
					
				case ATTACK_TYPE.BRANCH_R:
					AttackBranch(false);
					break;
				}

				attackWait = 0;
				attackType = ATTACK_TYPE.NONE;
			}
		}
		
		// Eases x toward the target lane by a deltaTime fraction of the gap each frame, then
		// clamps it to the road width.
		pos.x = Mathf.Lerp(pos.x, targetLane * config.LaneWidth, 1.0f * Time.deltaTime);
		pos.x = Mathf.Clamp(pos.x, -laneMaxWidth,  +laneMaxWidth);
		
		Vector3 dir = base.transform.InverseTransformPoint(gameSceneController.player.transform.position);
		
		// Forward animation value is speed over 8, clamped to 0..1: speedNormal 8 gives 1 and
		// speedStun 1 gives 0.125.
		BossAction.Forward_float = Mathf.Clamp01(speed / 8.0f);
		// Turns toward whichever side the player is on, judged from the player's position in the
		// boss's local space.
		BossAction.Rotate_float = (dir.x < 0) ? 1 : -1;
		
	}



	private void AttackSeed()
	{
		if(prefabSeed != null)
		{
			// The spawn point is the spline point at GetClampedPos(0). It is snapped to the floor
			// when a 4-unit ray cast down from 2 units above hits floorMask.
			float clampedPos = GetClampedPos(0.0f);
			Vector3 posOnSpline = this.spline.GetPositionOnSpline(clampedPos);
			Quaternion rotOnSpline = this.spline.GetOrientationOnSpline(clampedPos);
			
			Vector3 top = posOnSpline + Vector3.up * 2.0f;
			Ray ray = new Ray(top, rotOnSpline * Vector3.down);
			RaycastHit hitInfo = new RaycastHit();
			if (Physics.Raycast(ray, out hitInfo, 4.0f, floorMask))
			{
				posOnSpline = hitInfo.point;
			}
			
			// Each row is one spawn pattern of lane offsets. type picks a row, and size (1 or 2,
			// since the max is exclusive) sets how many of its entries are used; e.g. type 2 with
			// size 2 spawns seeds at offsets 1 and -1.
			int[,] offset = new int[3, 2]{{-1, 0}, {0, 1}, {1, -1}};
			int size = UnityEngine.Random.Range(1, 3);
			int type = UnityEngine.Random.Range(0, 3);

			const float laneSize = 0.9f;
			
			for(int i = 0;i < size;i ++)
			{
				Boss_910000_Attack_Seed obj = Instantiate(prefabSeed);
				if(obj != null)
				{
					// Offsets are 0.9 lane widths along the spline's left axis, raised 1 unit.
					obj.transform.position = posOnSpline + rotOnSpline * (Vector3.left * offset[type, i] * config.LaneWidth * laneSize + Vector3.up);
					obj.transform.rotation = rotOnSpline;
					
					Rigidbody r = obj.GetComponent<Rigidbody>();
					if(r != null)
					{		
						r.position = obj.transform.position;
						// The first seed starts at rest and the second gets an upward speed of 1,
						// so the two don't move in step.
						r.velocity = Vector3.up * i;
					}
				}
			}
		}
	}
	
	private void AttackRoots()
	{
		if(prefabRoots != null)
		{
			// Uses the same floor snap as AttackSeed, but with a 6-unit ray.
			float clampedPos = GetClampedPos(0.0f);
			Vector3 posOnSpline = this.spline.GetPositionOnSpline(clampedPos);
			Quaternion rotOnSpline = this.spline.GetOrientationOnSpline(clampedPos);
			
			Vector3 top = posOnSpline + Vector3.up * 2.0f;
			Ray ray = new Ray(top, rotOnSpline * Vector3.down);
			RaycastHit hitInfo = new RaycastHit();
			if (Physics.Raycast(ray, out hitInfo, 6.0f, floorMask))
			{
				posOnSpline = hitInfo.point;
			}
			
			Boss_910000_Attack_Roots obj = Instantiate(prefabRoots);
			if(obj != null)
			{
				obj.transform.position = posOnSpline;
				obj.transform.rotation = rotOnSpline;
			}
		}
	}
	
	private void AttackBranch(bool flip)
	{
		if(prefabBranch != null)
		{
			float clampedPos = GetClampedPos(0.0f);
			Vector3 posOnSpline = this.spline.GetPositionOnSpline(clampedPos);
			Quaternion rotOnSpline = this.spline.GetOrientationOnSpline(clampedPos);
			
			Vector3 top = posOnSpline + Vector3.up * 2.0f;
			Ray ray = new Ray(top, rotOnSpline * Vector3.down);
			RaycastHit hitInfo = new RaycastHit();
			if (Physics.Raycast(ray, out hitInfo, 6.0f, floorMask))
			{
				posOnSpline = hitInfo.point;
			}
			
			Boss_910000_Attack_Branch obj = Instantiate(prefabBranch);
			if(obj != null)
			{
				obj.transform.position = posOnSpline ;
				obj.transform.rotation = rotOnSpline;
				// A negative x scale mirrors the branch for the left-side attack.
				obj.transform.localScale = flip ? new Vector3(-1.0f,  1.0f,  1.0f) : Vector3.one;
			}
			
			
			AudioManager.Instance.PlaySE("rq_se_059", 0.1f);
		}
	}
	#endregion

	#region CallbackFromGameSceneController
	public override void DoIntro(int type)
	{
		BossAction.DoIntroDemo(type);
	}
	
	public override void DoStart()
	{
		BossAction.DoStart();
	}
	
	/// <summary>
	/// Ignored outside play. Otherwise every hit is reported to the game scene. The hitsStun-th hit
	/// since the last escape stuns the boss for 8 s and sets lead straight to distaceStun rather
	/// than easing it there.
	/// </summary>
	public override void DoDamage(int type)
	{
		if (gameSceneController.isInPlay != true) 
		{
			return;
		}

		hitCount ++;
		gameSceneController.OnHitBoss(id);

		if(hitCount >= hitsStun)
		{
			actionType = ACTON_TYPE.STUN;
			stunTimer = 8.0f;
			lead = distaceStun;
			BossAction.DoStun(true);
			BossAction.PlayVoice("rq_voi_bos001_005", 0.0f);
		}
		else{
			BossAction.DoDamage(0);
		}
	}

	public override void OnTouch()
	{
		// Touching the boss starts the defeat demo unless play is off, a demo is already running,
		// or the boss is escaping.
		if (gameSceneController.isInPlay != true || isDefeatDemo == true || actionType == ACTON_TYPE.ESCAPE) 
		{
			return;
		}
		
		isDefeatDemo = true;
		demoWait = 0.0f;
		demoPhase = DEMO_PHASE.INIT;
		gameSceneController.EnterDemoScene();
		gameSceneController.player.invincibility = true;
	}
	
	/// <summary>
	/// Clearing enableControl stops UpdateFrame's movement and Think until it is set again.
	/// </summary>
	public override void DoLose()
	{
		enableControl = false;

		BossAction.Forward_float = 0.0f;
		BossAction.Rotate_float = 0.0f;
		speed = 0.0f;

		actionType = ACTON_TYPE.LOSE;
		
		BossAction.DoLose();
	}
	#endregion
}

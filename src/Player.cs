/*
 * Runs a runner character made of two swappable bodies, the user's character at index 0 and an
 * optional friend at index 1. Only the current body is visible and active, but both share one
 * lateral position and get the same animation inputs. Initialize fills both parameter sets and
 * costumes, and IsInitialized is polled until both PlayerAction components are ready. After that,
 * UpdateFrame ticks the timers and gauges each frame, works out speed and the advance along the
 * spline, then resolves steering, rotation, the action state and the attack colliders. Input
 * handlers and collider trigger callbacks change the shared flags that UpdateFrame reads, and
 * blocker hits go through OnCllideBlocker's damage table.
 */
using System;
using UnityEngine;


public class Player : CharactorBase
{
	[Header("chr_customize_script")]
	public chr_customize_script[] chr_customize;
	
	[NonSerialized]
	public PlayerAction currentPlayerAction;

	[Header("ATTACH OBJECTS REFERENCE")]
	public GameObject cameraFocusTarget;

	[Header("COLLIDERS")]
	public Collider[] collisionHit;

	/// <summary>
	/// One entry per body, indexed by currentPlayer. UpdateFrame turns it on only during the first
	/// phase of a forward tackle.
	/// </summary>
	public Collider[] collisionAttackForward;
	public Collider[] collisionAttackSliding;
	public Collider[] collisionAttackStomping;
	
	/// <summary>
	/// One voice set per body, loaded in Initialize and always played through currentPlayer.
	/// </summary>
	protected AudioVoiceSet[] voice;

	[Header("ITEM PREFAB")]
	public DroppedItem[] prefabDropItems;
	
	[Header("FOR DEBUG")]
	public PlayerParameter playerParameter;
	public PlayerParameter friendParameter;
	/// <summary>
	/// Either flag blocks damage in OnCllideBlocker. The timer counts down in UpdateFrame and is
	/// set to 1 second after a hit, a touch, a catch or the end of a continue.
	/// </summary>
	public bool invincibility = false;
	public float invincibleTimer = 0;

	[NonSerialized]
	public PlayerParameter[] playerParameters;
	[NonSerialized]
	public bool isContinueRecovering;

	/// <summary>
	/// The gauge values are copied from playerParameters in Initialize, OnContinue and every
	/// UpdateFrame. The stamina maxima are set only in Initialize and OnContinue, and the magic
	/// maxima only in Initialize.
	/// </summary>
	public float magicMaxP0 { set; get; }

	public float magicMaxP1 { set; get; }

	public float magicGuageP0 { set; get; }

	public float magicGuageP1 { set; get; }

	public float staminaGuageP0 { set; get; }

	public float staminaGuageP1 { set; get; }

	public float staminaMaxP0 { set; get; }

	public float staminaMaxP1 { set; get; }

	/// <summary>
	/// Filled from each customizer's baseSkeleton in IsInitialized. Until then the entries are
	/// null.
	/// </summary>
	private PlayerAction[] playerAction = new PlayerAction[2];

	public bool hasFriend;
	[NonSerialized]
	public int currentPlayer = 0;

	/// <summary>
	/// Cooldown that blocks another switch for 0.5 seconds. UpdateFrame counts it down.
	/// </summary>
	private float waitSwitchPlayer = 0;

	/// <summary>
	/// Horizontal input times SteeringSpeed after damping. It moves the body sideways, or turns
	/// rotZ while inside a tube.
	/// </summary>
	private float steering = 0;

	private bool catchAction = false;

	[Header ("MOVE CONTROL CONFIGRATION")]
	public float SteeringSpeed = 10;

	public float MinSpeed = 5;
	public float RecoverSpeed = 20;

	[Header ("ATACK CONTROL CONFIGRATION :")]
	public float tackeTimeAttack = 0.1f;
	public float tackeTimeStay = 0.2f;
	public float tackeTimeBack = 0.2f;


	[Header ("SOUND :")]
	public string soundSwitchPlayer = "rq_se_004";
	public string soundTrickActive = "rq_se_202";
	public string soundEnterDirt = "rq_se_212";
	public string soundShieldLost = "rq_se_209";

	/// <summary>
	/// A dash runs at 1.3 times max speed while timeDash stays above zero. DoBoost and
	/// OnEnterSpeedupGimmick set it to 1 second.
	/// </summary>
	private bool isDash = false;
	private float timeDash = 0f;

	public bool booster700000 = false;//Amulet of Anti-Wall
	public bool booster700002 = false;//Amulet of walk lightly
	public bool booster700004 = false;//Amulet of Steadfast(slling)
	public bool booster700006 = false;//Boots of resistance
	public bool booster700007 = false;//Running shoes for trail
	public bool booster700008 = false;//Amulet of steadfast(jump)
	/// <summary>
	/// isStayTrickArea is true while the body is inside a trick collider. forceCheckTrick records
	/// that a jump or slide happened after entry. isTrickActive cancels the slide and jump slowdown
	/// until the next hit or damage.
	/// </summary>
	private bool isStayTrickArea = false;
	private bool isTrickActive = false;
	private bool forceCheckTrick = false;
	private float timerAutoMagic = 0f;

	/// <summary>
	/// True while a long press is held and the active body's autoMagicId matches. It adds a fixed 2
	/// / spline.Length to each frame's advance.
	/// </summary>
	public bool activeAutoMagic410000;

	/// <summary>
	/// Set to 0.5 seconds by a trick when the active body's autoMagicId matches. While it is above
	/// zero, each frame adds 1.25 / spline.Length.
	/// </summary>
	public float timeAutoMagic410001;

	protected Action action;
	protected float actionTimer;
	/// <summary>
	/// Lane multipliers. The x position is clamped to limitLeft..limitRight times LaneWidth, which
	/// is -2..2 lanes by default.
	/// </summary>
	public float limitLeft;
	public float limitRight;
	/// <summary>
	/// Animation inputs. OnUpdate pushes them to both PlayerActions.
	/// </summary>
	private float Forward_float;
	private float Rotate_float;
	/// <summary>
	/// Stops the same object from damaging the player on consecutive hits. It changes only when a
	/// different object is hit.
	/// </summary>
	private ObjectBase lastHitObject;

	/// <summary>
	/// Needs chr_customize and the collider arrays to hold two entries each. The friend slot keeps
	/// its inspector values when friend is null, and a voice set is still loaded for it.
	/// </summary>
	public void Initialize(userCharacter userChar,stagePartner friend,mstQuest mstQuest,QuestInfo questInfo)
	{

		Initialize (questInfo.StartSpline, questInfo.StartOffset, questInfo.StartReverse, 0f);
		this.isContinueRecovering = false;
		this.currentPlayer = 0;

		playerParameters = new PlayerParameter[2];
		playerParameters [0] = playerParameter;
		playerParameters [1] = friendParameter;
		this.limitLeft = -2;
		this.limitRight = 2;

		// hasFriend is cleared here and set again below only when a friend is given. With both
		// arguments null, it keeps its serialized value.
		if (userChar != null) {
			hasFriend = false;
			playerParameters [0].charactorId = userChar.characterId;
			playerParameters [0].costumeIdHead = userChar.GetCostumeId (0);
			playerParameters [0].costumeIdTops = userChar.GetCostumeId (1);
			playerParameters [0].costumeIdBtms = userChar.GetCostumeId (2);
			playerParameters [0].power = userChar.power;
			playerParameters [0].stamina = userChar.stamina;
			playerParameters [0].score = userChar.score;
			playerParameters [0].speed = userChar.speed;
			playerParameters [0].boost = userChar.boost;
			playerParameters [0].luck = userChar.luck;
		}

		if (friend != null) {
			hasFriend = true;
			playerParameters [1].charactorId = friend.characterId;
			playerParameters [1].costumeIdHead = friend.setCostumeList [0].costumeId;
			playerParameters [1].costumeIdTops = friend.setCostumeList [1].costumeId;
			playerParameters [1].costumeIdBtms = friend.setCostumeList [2].costumeId;
			playerParameters [1].score = friend.score;
			playerParameters [1].stamina = friend.stamina;
			playerParameters [1].power = friend.power;
			playerParameters [1].speed = friend.speed;
			playerParameters [1].boost = friend.boost;
			playerParameters [1].luck = friend.luck;
			playerParameters [1].magiclv = friend.magicLevel;
		}
			
		voice = new AudioVoiceSet[2];
		voice [0] = AudioManager.Instance.LoadVoiceSet (playerParameters [0].charactorId.ToString ());
		voice [1] = AudioManager.Instance.LoadVoiceSet (playerParameters [1].charactorId.ToString ());
		bool playerDecStamina;
		bool playerRecoverStamina;
		// Stamina or magic stops recovering in quests whose clear condition limits that resource.
		// Stamina never drains in the tutorial.
		playerRecoverStamina = !(mstQuest.clearConditionType==global::mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_STAMINA);
		bool playerRecoverMagic;
		playerRecoverMagic = !(mstQuest.clearConditionType==global::mstQuest.CLEAR_CONDITION_TYPE.CAPTURE_ANIMAL_LIMIT_MAGIC);
		playerDecStamina = !GameData.Instance.isTutorial;
		playerParameters [0].decreaseStamina = playerDecStamina;
		playerParameters [1].decreaseStamina = playerDecStamina;
		playerParameters[0].recoverStamina = playerRecoverStamina;
		playerParameters[1].recoverStamina = playerRecoverStamina;
		playerParameters[0].recoverMagic = playerRecoverMagic;
		playerParameters[1].recoverMagic = playerRecoverMagic;
		// The gauges and maxima are read only after Reset, so they start from the reset values.
		playerParameters [0].Reset ();
		playerParameters [1].Reset ();
		float st_now;
		st_now = playerParameters [0].stamina_now;
		staminaMaxP0 =st_now;
		staminaGuageP0 = st_now;
		st_now = playerParameters [1].stamina_now;
		staminaMaxP1 = st_now;
		staminaGuageP1 = st_now;
		magicGuageP0 = playerParameters [0].magic_now;
		magicGuageP1 = playerParameters [1].magic_now;
		magicMaxP0 = playerParameters [0].magic_max;
		magicMaxP1 = playerParameters [1].magic_max;

		invincibleTimer = 0f;

		if (chr_customize[0] !=null){
			chr_customize[0].chrID=playerParameters [0].charactorId.ToString();
			chr_customize[0].currentHeadID=playerParameters [0].costumeIdHead.ToString();
			chr_customize[0].currentBodyID=playerParameters [0].costumeIdTops.ToString();
			chr_customize[0].currentLegID=playerParameters [0].costumeIdBtms.ToString();
			chr_customize[0].UpdateChr();
		}
		if (chr_customize[1] !=null){
			chr_customize[1].chrID=playerParameters [1].charactorId.ToString();
			chr_customize[1].currentHeadID=playerParameters [1].costumeIdHead.ToString();
			chr_customize[1].currentBodyID=playerParameters [1].costumeIdTops.ToString();
			chr_customize[1].currentLegID=playerParameters [1].costumeIdBtms.ToString();
			chr_customize[1].UpdateChr();
		}

		// These flags are cached once per quest. booster700000 can later be used up by a blocker
		// hit.
		booster700000 = gameSceneController.isBoosterActive (700000);
		booster700002 = gameSceneController.isBoosterActive(700002);
		booster700004 = gameSceneController.isBoosterActive (700004);
		booster700006 = gameSceneController.isBoosterActive (700006);
		booster700007 = gameSceneController.isBoosterActive(700007);
		booster700008 = gameSceneController.isBoosterActive (700008);
	}

	/// <summary>
	/// Polled until it returns true. It needs the base object, both skins and both PlayerAction
	/// components to be initialized. Only then does it pick the active body and refresh the
	/// shields. Every true call repeats that setup.
	/// </summary>
	public override bool IsInitialized ()
	{
		if (!base.IsInitialized ()) {
			return false;
		}
		if (chr_customize[0].vis_ChrSkin == null) {
			return false;
		}
		if (chr_customize[1].vis_ChrSkin == null) {
			return false;
		}
		playerAction[0] = chr_customize[0].baseSkeleton.GetComponent<PlayerAction> ();
		if (playerAction[0] == null) {
			return false;
		}
		playerAction[1] = chr_customize[1].baseSkeleton.GetComponent<PlayerAction> ();
		if (playerAction[1] == null) {
			return false;
		}
		if (!playerAction[0].IsInitialized ()) {
			return false;
		}
		if (!playerAction[1].IsInitialized ()) {
			return false;
		}

		SetupCharactor ();
		UpdateShieldEffect ();

		return true;
	}

	private void SetupCharactor ()
	{
		// The base charactor and currentPlayerAction both point at the active body. The other body
		// is hidden and deactivated.
		bool f0 = (currentPlayer == 0);
		bool f1 = (currentPlayer == 1);
		charactor = currentPlayerAction = playerAction [currentPlayer];
		chr_customize[0].SetVisible(f0);
		chr_customize[1].SetVisible(f1);
		playerAction [0].SetActive (f0);
		playerAction [1].SetActive (f1);
	}

	public enum ATTACK_TYPE
	{
		NORMAL,
		STOMPING
	}

	protected enum Action
	{
		Normal,
		Jump,
		Sliding,
		TackleForward,
		TackleLeft,
		TackleRight
	}

	public void OnInputTap ()
	{
		DoTackleForward ();
	}

	/// <summary>
	/// b is true on press and false on release. The method returns true only when the long press
	/// starts the matching auto magic. Any other autoMagicId falls back to a forward tackle, and a
	/// release always clears the auto magic flag.
	/// </summary>
	public bool OnInputLongTap (bool b)
	{
		
		if(b==true){
			switch (playerParameters [currentPlayer].autoMagicId) {
			case 410000:
				activeAutoMagic410000 = true;
				voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.LONGTAP, 0f);
				return true;
			default:
				DoTackleForward ();
				break;
			}
		}else{
			activeAutoMagic410000 = false;
		}

		return false;

	}

	public void OnInputFlickUp ()
	{
		float p = jumpPower;
		if (booster700008) {
			// With the booster, a jump of power 10 becomes 12.
			p *= 1.2f;
		}
		DoJump (p);
	}


	public void OnInputFlickDown ()
	{
		DoSliding ();
	}

	public void OnInputMagic ()
	{
		DoMagic ();
	}

	public void OnInputSwitch ()
	{
		// A switch needs a friend, control enabled, no cooldown, the Normal action and the active
		// body on the ground.
		if(hasFriend&&enableControl&&waitSwitchPlayer <= 0f&&action == Action.Normal&&playerAction[currentPlayer].IsOnGround())
		{
			currentPlayer = (currentPlayer + 1) & 1;
			SetupCharactor ();
			// The new body never starts below its initial speed when it has stamina. For example,
			// speed 8 with an initial speed of 12 becomes 12.
			if(playerParameters[currentPlayer].stamina_now > 0.0&&speed < playerParameters[currentPlayer].GetInitSpeed())
			{
				speed = playerParameters[currentPlayer].GetInitSpeed();
			}
			AudioManager.Instance.PlaySE (soundSwitchPlayer);
			waitSwitchPlayer = 0.5f;
		}

	}

	public bool CheckStaminaShort ()
	{
		// True only when stamina is nearly empty and the runner has almost stopped.
		if (playerParameters [currentPlayer].stamina_now < 0.1f) {
			return speed < 1.0f;
		}
		return false;
	}

	public void OnContinue ()
	{
		isContinueRecovering = true;
		invincibleTimer = 0f;
		// The magic gauges are not refreshed here. UpdateFrame copies them on the next frame.
		playerParameters [0].ResetAtContinue ();
		playerParameters [1].ResetAtContinue ();
		float st_now;
		st_now = playerParameters[0].stamina_now;
		staminaMaxP0 = st_now;
		staminaGuageP0 = st_now;
		st_now = playerParameters[1].stamina_now;
		staminaMaxP1 = st_now;
		staminaGuageP1 = st_now;
	}

	protected override void OnAwake ()
	{
	}

	protected override void OnStart ()
	{
	}

	protected override void OnFixedUpdate ()
	{
	}

	protected override void OnUpdate ()
	{
		// Both bodies get the same animation inputs, so the hidden one matches when it is switched
		// in.
		if (playerAction[0] != null)
		{
			playerAction[0].Forward_float = Forward_float;
			playerAction[0].Rotate_float = Rotate_float;
		}
		if (playerAction[1] != null)
		{
			playerAction[1].Forward_float = Forward_float;
			playerAction[1].Rotate_float = Rotate_float;
		}
	}

	/// <summary>
	/// Returns at once while control is disabled, so every timer and gauge freezes. The order is:
	/// timers, parameters, speed, spline advance, steering and rotation, then action state and
	/// lateral position.
	/// </summary>
	public override void UpdateFrame (float deltaTime)
	{
		if (!enableControl) {
			return;
		}

		waitSwitchPlayer -= deltaTime;
		if (waitSwitchPlayer < 0f) {
			waitSwitchPlayer = 0;
		}
		invincibleTimer -= deltaTime;
		if (invincibleTimer < 0f) {
			invincibleTimer = 0;
		}
		timeAutoMagic410001 -= deltaTime;
		if (timeAutoMagic410001 < 0f) {
			timeAutoMagic410001 = 0;
		}

		// The second argument tells each parameter set whether it belongs to the active body.
		playerParameters [0].Update (deltaTime, currentPlayer == 0,activeAutoMagic410000);
		playerParameters [1].Update (deltaTime, currentPlayer == 1,activeAutoMagic410000);
		staminaGuageP0 = playerParameters [0].stamina_now;
		staminaGuageP1 = playerParameters [1].stamina_now;
		magicGuageP0 = playerParameters [0].magic_now;
		magicGuageP1 = playerParameters [1].magic_now;

		UpdateShieldEffect ();
			
		// The acceleration depends on the current speed. minForward is the lowest animation speed
		// while moving.
		float acc = playerParameters [currentPlayer].GetAccelaration (speed);
		float flatMaxSpeed = playerParameters [currentPlayer].GetMaxSpeed ();
		float minForward = 0.4f;

		if (isContinueRecovering) 
		{
			// スピードを固定する
			float animalInitDist = gameSceneController.quest.AnimalInitDistance;
			float nowDist = gameSceneController.GetDistance();
			this.speed = 20f;
			if (nowDist <= animalInitDist)
			{
				this.isContinueRecovering = false;
				playerAction[0].DoBoost(false);
				playerAction[1].DoBoost(false);
				AudioManager.Instance.PlaySE (soundShieldLost);
				invincibleTimer = 1;
				UpdateShieldEffect();
			}
		}
		else if (isDash)
		{
			timeDash -= deltaTime ;
			float dashMaxSpeed=playerParameters [currentPlayer].GetMaxSpeed ();

			if (timeDash <= 0f) {
				timeDash = 0;
				isDash = false;
				speed = dashMaxSpeed;
			} else {
				speed = dashMaxSpeed * 1.3f;
			}
		}
		else
		{
			// スタミナが空っぽ
			if (playerParameters [currentPlayer].stamina_now <= 0.0f&& !gameSceneController.isTutorial) {
				flatMaxSpeed = MinSpeed;
				minForward = 0f;
			}
			// 最大スピードに近づくようにする
			else if (speed < flatMaxSpeed && action == Action.Normal) {
				speed += acc * deltaTime;
				// 超えたら補正する
				if (speed > flatMaxSpeed) {
					speed = flatMaxSpeed;
				}
			}

			// The speed eases down toward the cap instead of dropping at once. At speed 30, a cap
			// of 5 and a deltaTime of 0.02, Lerp moves 1% of the gap, so speed becomes 29.75.
			if (speed > flatMaxSpeed) {
				speed = Mathf.Lerp (speed, flatMaxSpeed, deltaTime * 0.5f);
			}

		}
		// speed / 10, clamped to minForward..2. Speed 15 gives 1.5, speed 30 gives 2 and speed 2
		// gives 0.4. With empty stamina the floor is 0.
		this.Forward_float = Mathf.Clamp (speed / 10, minForward, 2);


		float dist = speed / spline.Length;

		if (booster700002) {
			dist *= 1.1f;
		}

		bool isSliding = playerAction [currentPlayer].IsSliding ();
		bool isJumping = playerAction [currentPlayer].IsJumping ();
		bool isAttacking = playerAction [currentPlayer].IsAttack ();

		// Dash and continue skip every modifier below. An auto magic bonus replaces the pose
		// penalties. Sliding or jumping cuts the advance by 25% unless a booster or an active
		// trick prevents it, and attacking always cuts it by 25%.
		if (!isDash && !isContinueRecovering) {
			if(activeAutoMagic410000){
				dist += 2/ spline.Length;
			}else if (timeAutoMagic410001 > 0) {
				dist += 1.25f / spline.Length;
			} else {
				if (isSliding) {
					if (!booster700004 && !isTrickActive) {
						dist *= 0.75f;
					}
				} else if (isJumping) {
					if (!booster700008 && !isTrickActive) {
						dist *= 0.75f;
					}
				} else if (isAttacking) {
					dist *= 0.75f;
				}
			}

			// The brake factor multiplies the advance. With the booster, brk becomes 1.7 times
			// itself, so 0.5 becomes 0.85. The dirt state ends 1 second after the last OnStayDirt
			// refresh, but this countdown runs only outside dash and continue.
			if (isStayDirt) {
				float brk = brakeStayDirt;
				if (booster700007) {
					brk += brk * 0.7f;
				}
				dist *= brk;
				timeStayDirt -= deltaTime;
				if (timeStayDirt < 0f) {
					timeStayDirt = 0f;
					isStayDirt = false;
				}
			}
		}

		MoveOnSpline (dist, deltaTime);

		float hori = 0f;
		float vert = 0f;

		if (enableControl) {
			hori = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Horizontal");
			vert = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Vertical");
			// Sliding and tackling ignore horizontal input. Rotate_float below takes that zeroed
			// value too.
			switch (action) {
			case Action.Sliding:
			case Action.TackleForward:
			case Action.TackleLeft:
			case Action.TackleRight:
				hori = 0f;
				break;

			}
			//ステアリング量計算（横方向の入力量）
			steering = hori * SteeringSpeed;

			// The damping factors multiply together. Sliding in dirt with a brake of 0.5 keeps 0.3
			// × 0.5 = 0.15 of the steering.
			if (!isDash && !isContinueRecovering) {
				if (isSliding) {
					steering *= 0.3f;
				}
				if (isJumping) {
					steering *= 0.6f;
				}
				if (isStayDirt) {
					steering *= brakeStayDirt;
				}
			}
		}
		// In a tube, steering spins rotZ 15 times faster. Outside a tube, rotZ moves back toward
		// upright by 1/45 of its offset each frame. For example, 90 becomes 88 and 270 becomes
		// 272.
		if (rotation != null) {
			if (inTube) {
				rotZ += steering * deltaTime * 15f;
			} else {
				if (rotZ <= 180.0f) {
					rotZ -= rotZ/180f*4;
					if (rotZ < 0f) {
						rotZ = 0f;
					}
				}
				if (rotZ > 180.0f) {
					rotZ += (360.0f-rotZ)/180f*4f;
					if (rotZ > 360f) {
						rotZ = 0f;
					}
				}
			}

			// Wraps rotZ back into 0..360 after a steering step.
			if (rotZ < 0.0f) {
				rotZ += 360f;
			}
			if (rotZ > 360.0f) {
				rotZ -= 360f;
			}
			rotation.transform.localRotation = Quaternion.Euler (0f, 0f, rotZ);

		}


		if (playerAction != null){
			Rotate_float = hori;

			Vector3 position;
			position = charactor.transform.localPosition;
			position.z = 0f;
			// Sliding ends when the active PlayerAction stops reporting a slide. With the default
			// timings, the forward collider is on for 0–0.3 seconds (it stays enabled through the
			// nop phase), off for 0.3–0.5, and the action returns to Normal after 0.5.
			switch (action) {
			case Action.Sliding:
				if (!isSliding) {
					action = Action.Normal;
				}
				break;
			case Action.TackleForward:
				actionTimer += deltaTime;
				if (actionTimer <= tackeTimeAttack) {
					collisionAttackForward [currentPlayer].enabled = true;
				} else if (actionTimer <= tackeTimeAttack + tackeTimeStay) {
					// nop
				} else if (actionTimer <= tackeTimeAttack + tackeTimeStay + tackeTimeBack) {
					collisionAttackForward [currentPlayer].enabled = false;
				} else {
					action = Action.Normal;
				}
				Rotate_float = 0;
				break;
			default:
				// Any other action drops the forward collider. In a tube the body recenters on x;
				// otherwise the steering moves it.
				collisionAttackForward [currentPlayer].enabled = false;
				if (inTube) {
					position.x = Mathf.Lerp (position.x, 0f, 10f * deltaTime);
				} else {
					//ステア値を元に移動量を出し、現在位置に足し算して目標座標を出す
					position.x += steering * deltaTime;
				}
				break;
			}

			// The slide and stomp colliders follow the active body's animation state every frame.
			collisionAttackSliding [currentPlayer].enabled = isSliding;
			collisionAttackStomping[currentPlayer].enabled = isJumping;

			position.x = Mathf.Clamp (position.x, limitLeft * config.LaneWidth, limitRight * config.LaneWidth);

			// Both bodies get the same clamped position, so a switch causes no jump.
			playerAction [0].transform.localPosition = position;
			playerAction [1].transform.localPosition = position;
		}
	}


	public override void DoIntro (int type)
	{
		playerAction[0].DoIntroDemo(type);
		playerAction[1].DoIntroDemo(type);
	}	

	public bool isFinishIntro ()
	{
		return !playerAction [currentPlayer].IsIntro ();
	}


	public override void DoStart ()
	{
		action = Action.Normal;


		// With this booster, the run starts at max speed plus a 1-second dash at 1.3 times that
		// speed, and the start animation calls are skipped. Otherwise it starts at the initial
		// speed.
		if (gameSceneController.isBoosterActive (700009)) {
			speed = playerParameters [currentPlayer].GetMaxSpeed ();
			DoBoost ();
		} else {
			speed = playerParameters [currentPlayer].GetInitSpeed ();
			playerAction [0].DoStart ();
			playerAction [1].DoStart ();
			voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.LONGTAP, 0f);
		}

	}

	/// <summary>
	/// Acts only in the Normal action. A power of 0 means the default jumpPower. Speed is raised to
	/// at least 5, and both bodies jump so they stay in step.
	/// </summary>
	public override void DoJump (float power)
	{
		if (enableControl && action == Action.Normal) {
			if (power == 0f) {
				power = jumpPower;
			}
			if (speed < 5.0f) {
				speed = 5.0f;
			}
			playerAction [0].DoJump (power);
			playerAction [1].DoJump (power);
		}
	}


	public override void OnJump ()
	{
		int r = (int)AudioVoiceSet.CONDITION.JUMP;
		// forceCheckTrick marks a jump, so leaving a trick area later can still count. If the jump
		// starts inside the area, the trick succeeds at once, and with the matching auto magic it
		// also starts a 0.5-second bonus.
		forceCheckTrick = true;
		if (isStayTrickArea) {
			isTrickActive = true;
			r = (int)AudioVoiceSet.CONDITION.TRICK_SUCCESS;
			if (playerParameters [currentPlayer].autoMagicId == 410001) {
				timeAutoMagic410001 = 0.5f;
			}
		} else {
			isTrickActive = false;
		}
		voice [currentPlayer].Play (r, 0);
	}


	public override void DoSliding ()
	{
		// The active body's DoSliding result decides whether the slide happens. Trick handling
		// matches OnJump.
		if (enableControl && action == Action.Normal && playerAction[currentPlayer].DoSliding()) {
			int r = (int)AudioVoiceSet.CONDITION.SLIDING;
			forceCheckTrick = true;
			if (isStayTrickArea) {
				isTrickActive = true;
				r = (int)AudioVoiceSet.CONDITION.TRICK_SUCCESS;
				if (playerParameters [currentPlayer].autoMagicId == 410001) {
					timeAutoMagic410001 = 0.5f;
				}
			} else {
				isTrickActive = false;
			}
			action = Action.Sliding;
			voice [currentPlayer].Play (r, 0f);
		}
	}


	public override void DoTackleForward ()
	{
		if (enableControl) {
			// The action state and timer change only if the body accepts attack 0. UpdateFrame
			// then drives the tackle phases from actionTimer.
			if (action == Action.Normal && playerAction[currentPlayer]!=null && playerAction[currentPlayer].DoAttack(0)) {
 				voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.ATTACK, 0f);
				action = Action.TackleForward;
				actionTimer = 0;
			}
		}
	}

	public override void DoBoost ()
	{
		// Always restarts the dash at a full second. OnEnterSpeedupGimmick, by contrast, does not
		// extend a dash already running.
		isDash = true;
		timeDash = 1f;
		voice[currentPlayer].Play ((int)AudioVoiceSet.CONDITION.SPURT,0f);
		AudioManager.Instance .PlaySE ("rq_se_213");
	}

	public void OnEnterSpeedupGimmick()
	{
		if (!isDash) {
			isDash = true;
			timeDash = 1f;
			AudioManager.Instance .PlaySE ("rq_se_164");
		}
	}

	public override void DoContinue ()
	{
		playerAction [0].DoContinue ();
		playerAction [1].DoContinue ();
		playerAction[0].DoBoost(true);
		playerAction[1].DoBoost(true);
		voice[currentPlayer].Play ((int)AudioVoiceSet.CONDITION.SPURT,0f);
		AudioManager.Instance .PlaySE ("rq_se_213");
	}

	private bool isStayDirt = false;
	private float timeStayDirt = 0;
	private float brakeStayDirt = 0;

	/// <summary>
	/// Entering dirt needs the player on the ground, not dashing and not continuing. Once in, every
	/// call refreshes the 1-second timer and the brake factor, even in mid-air.
	/// </summary>
	public void OnStayDirt (float brakeStayDirt)
	{
		if (!isStayDirt && !isDash && !isContinueRecovering && playerAction[currentPlayer].IsOnGround()) {
			AudioManager.Instance .PlaySE (soundEnterDirt);
			isStayDirt = true;
		}
		if (isStayDirt) {
			timeStayDirt = 1f;
			this.brakeStayDirt = brakeStayDirt;
		}


	}

	public override void DoDamage (int damageType)
	{
		isTrickActive = false;
		forceCheckTrick = false;
		// Damage cancels any tackle, so UpdateFrame will then turn the forward collider off.
		if (action == Action.TackleForward || action == Action.TackleLeft || action == Action.TackleRight) {
			action = Action.Normal;
		}
		if (playerAction[currentPlayer].DoDamage(damageType)) {
			// Damage types 0, 1 and 2 pick the voice condition offset from DAMAGE_SMALL.
			voice [currentPlayer].Play (damageType + (int)AudioVoiceSet.CONDITION.DAMAGE_SMALL, 0f);
		}
	}

	public override void DoTouch ()
	{
		// The 1 second of invincibility is granted even if the body rejects the touch. DoCatch
		// does the same.
		invincibleTimer = 1;
		if (playerAction [currentPlayer].DoTouch ()) {
			catchAction = true;
			voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.CATCH, 0f);
		}
	}

	public override void DoCatch ()
	{
		invincibleTimer = 1;
		if (playerAction [currentPlayer].DoCatch ()) {
			catchAction = true;
			voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.CATCH, 0f);
		}
	}

	public override void DoWin ()
	{
		Forward_float = 0;
		Rotate_float = 0;
		playerAction [currentPlayer].DoWin();
		voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.GOAL, 0f);
	}

	public override void DoLose ()
	{
		Forward_float = 0;
		Rotate_float = 0;
		playerAction [currentPlayer].DoLose ();
		voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.MISS, 0f);
	}

	public void DoSpecialAttack (int type)
	{
		currentPlayerAction.DoSpell (10);
		voice [currentPlayer].Play (AudioVoiceSet.VOICE_PLY_AUTOMAG, 1f);
	}

	public override void DoMagic ()
	{
		if (!isContinueRecovering) {
			if (playerParameters [currentPlayer].CanUseMagic ()) {
				switch (playerParameters [currentPlayer].magicId) {
				case mstCharacterMagic.MAGICID_SHIELD:
					// A shield is not cast while the wall booster still protects the player, so no
					// magic is spent.
					if (!booster700000) {
						playerParameters [currentPlayer].UseMagic ();
						voice [currentPlayer].Play ((int)AudioVoiceSet.CONDITION.LONGTAP, 0f);
						AudioManager.Instance.PlaySE (210);

					}
					break;
				case mstCharacterMagic.MAGICID_CAT:
					playerParameters [currentPlayer].UseMagic ();
					AudioManager.Instance.PlaySE (211);
					break;
				default:
					break;
				}

			}
		}
	}

	void UpdateShieldEffect(){
		if (playerAction != null){
			// A body shows a shield when the booster is up, when its own magic shield is active,
			// or during a continue.
			playerAction [0].ShowShieldEffect(booster700000||playerParameters [0].isMagicShieldActive () || isContinueRecovering );
			playerAction [1].ShowShieldEffect(booster700000||playerParameters [1].isMagicShieldActive () || isContinueRecovering );
		}
	}

	/// <summary>
	/// Runs for the forward tackle collider. Animals and bosses get touched, blockers are ignored
	/// and monsters are defeated. Objects with no ColliderObject, or with owners not listed, fall
	/// through to the ObjectBase check, where only bullets are hit.
	/// </summary>
	public void OnAttackCollisionTrigerEnter (Collider other)
	{
		ColliderObject col = other.gameObject.GetComponent<ColliderObject> ();
		if (col != null && col.owner != ColliderObject.OWNER.PLAYER) {
			switch (col.owner) {
			case ColliderObject.OWNER.ANIMAL:
			case ColliderObject.OWNER.BOSS:
				{
					CharactorBase charactor = other.GetComponentInParent<CharactorBase> ();
					charactor.OnTouch ();
				}
				return;
			case ColliderObject.OWNER.BLOCKER:
				// Block object can not defeat.
				return;
			case ColliderObject.OWNER.MONSTER:
				MonsterBase monster = other.gameObject.GetComponentInParent<MonsterBase> ();
				if (monster != null) {
					OnDefeatMonster (monster, 0);
				}
				return;
			}
		}

		// blocker or monster or stage item
		ObjectBase obj = other.gameObject.GetComponent<ObjectBase>();
		if(obj ==null){
			obj = other.gameObject.GetComponentInParent<ObjectBase>();
		}
		if (obj != null && obj.isActive) {
			switch (obj.type) {
			case ObjectBase.TYPE.BLOCKER:
			case ObjectBase.TYPE.MONSTER:
				// Block object can not defeat.
				break;
			case ObjectBase.TYPE.BULLET:
				obj.HitAttack (ATTACK_TYPE.NORMAL);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Runs for the stomp collider. A monster dies here only if it accepts stomps, and it dies with
	/// death type 1.
	/// </summary>
	public void OnStompingAttackCollisionTrigerEnter (Collider other)
	{
		ColliderObject col = other.gameObject.GetComponent<ColliderObject> ();
		if (col != null && col.owner != ColliderObject.OWNER.PLAYER) {
			switch (col.owner) {
			case ColliderObject.OWNER.ANIMAL:
				gameSceneController.OnTouchAnimal ();
				break;
			case ColliderObject.OWNER.MONSTER:
				MonsterBase monster = other.gameObject.GetComponentInParent<MonsterBase> ();
				if (monster != null && monster.hitStomp) {
					monster.HitAttack (ATTACK_TYPE.STOMPING);
					OnDefeatMonster (monster, 1);
				}
				break;
			}
		}
	}

	public void OnTouchCollisionTrigerEnter (Collider other)
	{
		ColliderObject col = other.gameObject.GetComponent<ColliderObject> ();
		if (col != null && col.owner != ColliderObject.OWNER.PLAYER) {
			switch (col.owner) {
			case ColliderObject.OWNER.ANIMAL:
			case ColliderObject.OWNER.BOSS:
				CharactorBase charactor = other.GetComponentInParent<CharactorBase> ();
				if (charactor != null) {
					charactor.OnTouch ();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Runs for the body collider. With a non-player ColliderObject, blocker or monster hit and
	/// attack parts cause damage. A trick part marks entry and clears forceCheckTrick, so only
	/// jumps or slides after entry count. With no such ColliderObject, the ObjectBase type decides
	/// between pickups and damage.
	/// </summary>
	public void OnHitCollisionTrigerEnter (Collider other)
	{

		ObjectBase obj = other.gameObject.GetComponent<ObjectBase>();
		if (obj == null) {
			obj = other.gameObject.GetComponentInParent<ObjectBase> ();
		}
		ColliderObject col = other.gameObject.GetComponent<ColliderObject> ();
		// player can hit only blocker or monster
		if (col != null && col.owner != ColliderObject.OWNER.PLAYER) {
			switch (col.owner) {
			case ColliderObject.OWNER.BLOCKER:
			case ColliderObject.OWNER.MONSTER:
				switch (col.type) {
				case ColliderObject.TYPE.HIT:
				case ColliderObject.TYPE.ATTACK:
					OnCllideBlocker (obj);
					break;
				case ColliderObject.TYPE.TRICK:
					forceCheckTrick = false;
					isStayTrickArea = true;
					break;
				}
				break;
			}
			
		} else {
			// blocker or monster or stage item
			if (obj != null && obj.isActive) {
				switch (obj.type) {
				case ObjectBase.TYPE.STAGE_ITEM:
					obj.Hit ();
					OnGetStageItem (obj.id, obj.attack);
					break;
				case ObjectBase.TYPE.KEY_ITEM:
					obj.Hit ();
					gameSceneController.OnGetKeyItem (obj.attack);
					break;
				case ObjectBase.TYPE.BLOCKER:
				case ObjectBase.TYPE.MONSTER:
				case ObjectBase.TYPE.BULLET:
					OnCllideBlocker (obj);
					break;
				default:
					break;
				}
			}
		}
	}

	public void OnHitCollisionTrigerExit (Collider other)
	{
		ColliderObject col = other.gameObject.GetComponent<ColliderObject> ();
		// player can hit only blocker or monster
		if (col != null && col.owner != ColliderObject.OWNER.PLAYER) {
			switch (col.owner) {
			case ColliderObject.OWNER.BLOCKER:
			case ColliderObject.OWNER.MONSTER:
				switch (col.type) {
				case ColliderObject.TYPE.HIT:
				case ColliderObject.TYPE.ATTACK:
					break;
				case ColliderObject.TYPE.TRICK:
					// Leaving a trick area counts as a trick only if a jump or slide happened
					// inside it.
					if (forceCheckTrick && isStayTrickArea) {
						AudioManager.Instance .PlaySE (soundTrickActive);
						isTrickActive = true;
						gameSceneController.OnTrickSucceeded ();
					}
					isStayTrickArea = false;
					break;
				}
				break;
			}
		}
	}

	private void OnDefeatMonster (MonsterBase monster, int deathType)
	{
		monster.Death (deathType);
		// Each defeat adds 10 magic to the active body.
		playerParameters [currentPlayer].AddMagic (10f);
		gameSceneController.OnDefeatMonster (monster.id);
	}

	public void OnGetStageItem (int itemId, int value)
	{
		// The first three ids add stamina and the next three add magic. Every id, including
		// unknown ones, is still reported to the scene controller.
		switch (itemId) {
		case 710000:
		case 710001:
		case 710002:
			playerParameters [currentPlayer].AddStamina (value);
			break;
		case 710006:
		case 710007:
		case 710008:
			playerParameters [currentPlayer].AddMagic (value);
			break;
		default:
			break;
		}
		gameSceneController.OnGetStageItem (itemId, value);
	}

	public void OnCllideBlocker (ObjectBase objectInfo)
	{
		if (objectInfo == null) {
			return;
		}
		if (!objectInfo.isActive || objectInfo.isDead) {
			return;
		}
		if (!enableControl) {
			return;
		}
		// lastHitObject is updated before the invincibility checks, so a hit absorbed by
		// invincibility still blocks the same object next time.
		if (objectInfo == lastHitObject) {
			return;
		}
		lastHitObject = objectInfo;
		if (invincibility) {
			return;
		}
		if (invincibleTimer > 0f) {
			return;
		}
		if (isContinueRecovering) {
			MonsterBase monster = objectInfo.gameObject.GetComponent <MonsterBase> ();
			if (monster != null) {
				OnDefeatMonster (monster, 0);
			}
			return;
		}
		// An active magic shield is used up by zeroing its time, and the booster shield goes next.
		// Either one absorbs the hit completely.
		if (playerParameters [currentPlayer].isMagicShieldActive ()) {
			playerParameters [currentPlayer].timeMagic = 0f;
			AudioManager.Instance .PlaySE (soundShieldLost);
			UpdateShieldEffect ();
			return;
		}
		if (booster700000) {
			booster700000 = false;
			AudioManager.Instance .PlaySE (soundShieldLost);
			UpdateShieldEffect ();
			return;
		}
		invincibleTimer = 1;
		timeAutoMagic410001 = 0;
		isTrickActive = false;

		int damageType;
		float attack = (float)objectInfo.attack;
		float damageRatio = objectInfo.damage;
		// A damage value of 0 or less counts as 1, which the formula below then divides by 256.
		if (damageRatio <= 0f) {
			damageRatio = 1f;
		}

		// The table is scanned from its last row for the first RatioMin at or below the ratio, so
		// it must be sorted ascending. For example, attack 50 and power 100 give a ratio of 128. A
		// row with A 256 and B 64, at damage 256, gives (128 + 64) × 1 / 4 = 48. If no row
		// matches, the speed loss is 0, but the hit still counts as a miss.
		float attackRatio = attack / playerParameters [currentPlayer].power * 256f;
		float A = 0;
		float B = 0;
		for (int i = config.DamageTable.Length - 1; i >= 0; --i) {
			if (attackRatio >= config.DamageTable [i].RatioMin) {
				A = config.DamageTable [i].A;
				B = config.DamageTable [i].B;
				break;
			}
		}
		float dec = ((A * attackRatio / 256f + B) * damageRatio / 256) / 4f;
		if (booster700006) {
			dec *= 0.8f;//-20%
		}
		speed -= dec;
		if (speed < MinSpeed) {
			speed = MinSpeed;
		}
		// The damage size is set by the loss relative to max speed. With a max of 30, losses of 5,
		// 10 and 48 give types 0, 1 and 2.
		float maxSpeed = playerParameters [currentPlayer].GetMaxSpeed ();
		if (dec < maxSpeed * 0.2f) {
			damageType = 0;
		} else if (dec < maxSpeed * 0.5f) {
			damageType = 1;
		} else {
			damageType = 2;
		}

		objectInfo.Hit ();

		DoDamage (damageType);

		gameSceneController.OnPlayerMiss ();
	}

	public void EnableSlidingCollision (bool b)
	{
	}

	public void DropItem (int type,int num)
	{
		// Each item spawns 1 unit up and 1 unit forward of the body. Spread angles are 20 degrees
		// apart and centered, so three items aim about -30, -10 and 10 degrees, plus or minus 3.
		// The integer Random.Range excludes its maximum, so the sideways power is 2 or 3 and the
		// upward push is 2 to 4. The forward push includes the current speed.
		for (int count = 0; count < num; count++) {
			DroppedItem obj = Instantiate (prefabDropItems [type]);
			if (obj != null) {
				Vector3 pos = charactor.transform.position;
				pos += charactor.transform.rotation * new Vector3 (0, 1, 1);
				obj.transform.position = pos;
				obj.transform.rotation = charactor.transform.rotation;
				obj.player = this;
				obj.gameObject.SetActive (true);
				Rigidbody rbody = obj.GetComponent<Rigidbody> ();
				if (rbody != null) {
					rbody.position = obj.transform.position;
					rbody.rotation = obj.transform.rotation;
					rbody.velocity = Vector3.zero;
					float deg = ((count - num/2.0f) * 20.0f + UnityEngine.Random.Range (-3.0f, 3.0f)) / 180.0f * Mathf.PI;
					float power = UnityEngine.Random.Range (2, 4);
					Vector3 force = new Vector3 (power * Mathf.Sin (deg), UnityEngine.Random.Range (2, 5), power / 4.0f * Mathf.Cos (deg) + speed);
					rbody.AddRelativeForce (force, ForceMode.VelocityChange);
				}
			}
		}
	}


}

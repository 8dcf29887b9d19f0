/*
 * Base behavior for an enemy. Awake tags it as a monster and finds its spline positioning and the
 * scene controller. Start spawns the model, shows the target marker and can play a spawn sound.
 * Attack and Jump only set animator parameters on the spawned model. Death marks it dead once,
 * fires the death trigger and sound, hides the marker and disables the colliders below it so it
 * can no longer be hit.
 */
using UnityEngine;

/**
 * モンスター基底クラス
 */
public class MonsterBase : ObjectBase
{

	[Header("PREFAB")]
	public GameObject prefabMonster;
	protected GameObject instanceMonster;


	[Header("EFFECTIVE ATTACK")]
	public bool hitTacle;
	public bool hitSliding;
	public bool hitStomp;

	protected Animator animator;
	protected GameSceneController gameSceneController;
	protected PositioningOnSpline positioningOnSpline;
	protected Player player;

	[Header("SOUND")]
	public bool playSpawnSound = false;

	public string seSpawn;
	public string seDeath;
	public string voicesetName;
	protected AudioVoiceSet voiceSet;


	[Header("Target Marker")]
	public GameObject targetMarker;

	/// <summary>
	/// Static, so each hash is computed once and shared by all monsters.
	/// </summary>
	protected static int ANIMSTATE_IDLE = Animator.StringToHash("Idle_State");
	protected static int ANIMSTATE_ATTACK = Animator.StringToHash("Attack_SubState");
	protected static int ANIMSTATE_JUMP = Animator.StringToHash("Flying_SubSate");
	protected static int ANIMSTATE_DEATH = Animator.StringToHash("Death_State");


	protected virtual void Awake()
	{
		type = TYPE.MONSTER;
		positioningOnSpline = GetComponent<PositioningOnSpline>();
		if (positioningOnSpline == null)
		{
			// パラメータを持つ
			positioningOnSpline = GetComponentInParent<PositioningOnSpline>();
		}
		gameSceneController = FindObjectOfType<GameSceneController>();
	}

	// Use this for initialization
	protected virtual void Start()
	{
		voiceSet = AudioManager.Instance.LoadVoiceSet(voicesetName);

		if (instanceMonster == null && prefabMonster != null)
		{
			// The model becomes a child at the monster's origin, scaled 1.5 and turned 180 degrees
			// about Y; its Animator is taken from the model root only.
			instanceMonster = Instantiate(prefabMonster);
			if (instanceMonster != null)
			{
				instanceMonster.transform.parent = transform;
				instanceMonster.transform.localPosition = Vector3.zero;
				instanceMonster.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				instanceMonster.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				animator = instanceMonster.GetComponent<Animator>();
			}
		}

		if (targetMarker != null)
		{
			// Shown only if the scene controller lists this id as a target.
			targetMarker.SetActive(gameSceneController.isTarget(id));
		}
		Activate(true);
		player = FindObjectOfType<Player>();

		// SE
		if (playSpawnSound && gameSceneController.isInPlay)
		{
			AudioManager.Instance.PlaySE(seSpawn, 0f);
		}
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		if (player ==  null)
		{
			player = FindObjectOfType<Player>();
		}
	}

	public override void Reset()
	{
		base.Reset();
		isDead = false;
	}
	
	public virtual bool Attack(int type)
	{
		// Returns true only when the monster is active and alive, the scene is in play and a model
		// animator exists. attack_int is set before the trigger fires.
		if (!isActive)
		{
			return false;
		}
		if (isDead)
		{
			return false;
		}
		if (gameSceneController == null || !gameSceneController.isInPlay)
		{
			return false;
		}

		if (animator != null)
		{
			animator.SetInteger("attack_int", type);
			animator.SetTrigger("attack_trigger");
			return true;
		}
		return false;
	}

	public virtual void Jump()
	{
		if (animator != null)
		{
			animator.SetBool("flying_bool", true);
			animator.SetTrigger("jump_trigger");
		}
	}

	public override void Death(int type)
	{
		if (!isActive)
		{
			return;
		}
		// These early returns make repeated deaths no-ops until Reset clears isDead.
		if (isDead)
		{
			return;
		}

		isDead = true;

		if (animator != null)
		{
			animator.SetTrigger("death_trigger");

			// SE
			AudioManager.Instance.PlaySE(seDeath, 0f);
		}

		// ターゲット管理から外す
		if (targetMarker != null)
		{
			targetMarker.SetActive(false);
		}

		// 当たり判定消す
		Collider[] c = GetComponentsInChildren<Collider>();
		foreach (Collider i in c)
		{
			i.enabled = false;
		}
	}

	protected virtual void Think()
	{
	}
}

/*
 * Drives the Animator, voice and lightning effect for Boss_910000, which calls the Do methods and
 * sets Forward_float and Rotate_float. Initialize must run first to fetch the animator, place the
 * model and load the voice set. OnFixedUpdate keeps the model on the floor and caches the animator
 * state that DoAttack and DoSpell check. OnUpdate pushes the movement floats to the animator each
 * frame.
 */
using UnityEngine;
using System.Collections;

public class Boss_910000_Action : CharactorAction
{
	#region Global_properties
	public float colRadius = 1.0f;
	#endregion

	#region Global_variable
	public GameObject efx_lightning;
	#endregion
	
	#region Local_variable
	protected AnimatorStateInfo currentBaseState;
	protected Collider[] sphCol;
	protected float orgColHight; 
	protected Vector3 orgColCenter;
	protected bool isJumping;
	protected bool isAttack;
	protected bool isIntro;
	private float scale = 3f;
	#endregion
	
	#region Animator_state_variable
	static int idleState= Animator.StringToHash("IDLE_state01");
	static int walkState = Animator.StringToHash("Walk_Cycle");
	static int jumpState = Animator.StringToHash("Jumping");
	static int slidingState = Animator.StringToHash("Slide_Cycle"); 
	static int damageState = Animator.StringToHash("hitWall01");
	static int spellState = Animator.StringToHash("Spell_State");
	static int attackState = Animator.StringToHash("Attack_State");
	#endregion
	
	private Player player;
	private AudioVoiceSet voice;
	
	#region Overridden_functions
	public override void Initialize()
	{
		base.Initialize();

		animator = GetComponent<Animator>();
		// The model is placed one x-scale below its parent: a scale of 3 puts it at y -3 until
		// OnFixedUpdate snaps it to the floor.
		scale = transform.localScale.x;
		transform.localPosition = new Vector3(0, -1.0f * scale,  0);
		transform.localRotation = Quaternion.identity;
		player = gameSceneController.player;
		efx_lightning.SetActive(false);
		voice = new AudioVoiceSet();
		voice.Load("910000");
	}
	
	public override bool IsInitialized()
	{
		if(animator != null)
		{
			return animator.isInitialized;
		}
		return false;
	}

	public override bool DoIntroDemo(int type)
	{
		animator.SetInteger("Intro_Index_Int", type);
		isIntro = true;
		return true;
	}

	public override bool DoDamage(int type)
	{
		// Type 0 is a regular hit with a voice line; any other type plays the touch reaction that
		// the defeat demo uses.
		if(type == 0)
		{
			animator.SetTrigger("Dam_hit_trigger");
			PlayVoice("rq_voi_bos001_003", 0.0f);
		}
		else
		{
			animator.SetTrigger("Touch_trigger");
		}
		
		return true;
	}

	public override bool DoWin()
	{
		animator.SetTrigger("Win_trigger");
		return true;
	}
	
	public override bool DoLose()
	{
		animator.SetTrigger("Loose_trigger");
		PlayVoice("rq_voi_bos001_005", 0.0f);
		return true;
	}
	
	public override bool DoBoost(bool b)
	{
		return true;
	}
	
	public override bool DoAttack(int type)
	{
		// Attacks start only from the walk state cached in OnFixedUpdate. The lightning effect
		// appears 0.6 s after the trigger.
		if(currentBaseState.shortNameHash == walkState)
		{
			StartCoroutine("_boss_lightning", 0.6f);
			animator.SetInteger("Attack_Type", type);
			animator.SetTrigger("Attack_trigger");
			return true;
		}

		return false;
	}
	
	public override bool DoSpell(int type)
	{
		if(currentBaseState.shortNameHash == walkState)
		{
			StartCoroutine("_boss_lightning", 0.6f);
			animator.SetInteger("Spell_Type", type);
			animator.SetTrigger("Spell_trigger");
			return true;
		}

		return false;
	}

	public void DoStun(bool b)
	{
		animator.SetBool("Stun_bool", b);
	}

	public bool LookPlayer()
	{
		if(player != null)
		{
			Vector3 dir = transform.InverseTransformPoint(player.transform.position);
			Rotate_float = (dir.x < 0) ? 1 : -1;
			// The turn is a tenth of the normal rate, giving ±0.1.
			Rotate_float /= 10.0f;
			animator.SetTrigger("Look_trigger");
		}
		return true;
	}

	public void PlaySound(string name, float delay)
	{
		AudioManager.Instance.PlaySE(name, delay);
	}

	public void PlayVoice(string name, float delay=0)
	{
		if(voice != null)
		{
			voice.Play(name, delay);
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// Grounded_bool is set true each Update and false each FixedUpdate.
		animator.SetBool("Grounded_bool", true);
		animator.SetFloat("Forward_float", Forward_float);
		animator.SetFloat("Rotate_float", Rotate_float);
	}
	
	protected override void OnFixedUpdate()
	{
		// 地面まで降下
		Vector3 pos = transform.localPosition;
		float offset = 0;
		RaycastHit hitInfo;
		// Casts 10 units down from 2 units above the parent origin. A hit at distance 3 sets local
		// y to -1 so the model rests on the floor; a miss keeps the current height.
		Vector3 top = transform.parent.TransformPoint(Vector3.up * 2.0f);
		if (Physics.Raycast(top, transform.parent.TransformVector(Vector3.down), out hitInfo, 10.0f, floorMask))
		{
			pos.y = -(hitInfo.distance - 2.0f - offset);
		}
		pos.z = 0;
		transform.localPosition = pos;
		
		// Cached here so DoAttack and DoSpell can test it against the walk state.
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);

		animator.SetBool("Grounded_bool", false);
		isAttack = animator.GetCurrentAnimatorStateInfo(0).IsTag("attack");

		if(currentBaseState.shortNameHash==walkState)
		{
			// Reaching the walk state ends the intro.
			isIntro = false;
		}
		else if(currentBaseState.shortNameHash==damageState)
		{

		}
		else if(currentBaseState.shortNameHash==attackState)
		{

		}
	}
	#endregion

	private IEnumerator _boss_lightning(float wait)
	{
		// Hides the effect first so each attack restarts it, then shows it and plays the sound
		// once the wait is over.
		efx_lightning.SetActive(false);
		yield return new WaitForSeconds(wait);
		efx_lightning.SetActive(true);
		AudioManager.Instance.PlaySE("rq_se_138", 0.0f);
	}
}

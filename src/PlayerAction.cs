/*
 * Drives an Animator-based player character: action requests either set animator triggers or queue
 * a jump, and each fixed step reads the animator state to keep the jump and attack flags, ground
 * contact, slide collider size and running sounds up to date, then applies any queued jump
 * impulse. OnUpdate caches the layer 0 state, and DoJump, DoSliding, DoAttack and OnFixedUpdate
 * all compare that cached state against the hashed state names. Initialize records the collider's
 * original shape, and every fixed step puts it back before the slide states may shrink it.
 */
using UnityEngine;
using System;


public class PlayerAction : CharactorAction
{
	
	// ANIMATOR :
	[Header("ANIMATOR :")]
	private AnimatorStateInfo currentBaseState;
	
	
	// JOINT :
	[Header("JOINT")]
	public GameObject base_joint;
	
	
	// COLLIDER :
	[Header("COLLIDER :")]
	public CapsuleCollider col;
	/// <summary>
	/// Captured in Initialize and restored at the start of every fixed step, so the collider is
	/// shrunk only while a slide state is current.
	/// </summary>
	private float orgColHight;
	private Vector3 orgColCenter;
	
	
	// EFFECTS :
	[Header("EFFECTS :")]
	public Transform effectNode;
	public GameObject prefabEffectMagicLv1;
	public GameObject prefabEffectShield;
	/// <summary>
	/// Created disabled by CreateEffect and switched on only by DoSpell, DoBoost or
	/// ShowShieldEffect.
	/// </summary>
	GameObject instanceEffectMagicLv1;
	GameObject instanceEffectShield;


	// ステート
	int currentSeRun;
	/// <summary>
	/// Set by DoJump, by a jump applied in OnFixedUpdate and by the Jumping state; cleared when the
	/// walk, damage or idle state is reached.
	/// </summary>
	bool isJumping;
	bool isAttack;
	bool isIntro;
	/// <summary>
	/// A queued jump request that the next OnFixedUpdate consumes, so the impulse is always applied
	/// inside the physics step.
	/// </summary>
	bool forceJump;
	float forceJumpPower;
	/// <summary>
	/// Set to 2 when a jump is applied and lowered once per fixed step; while it is above zero,
	/// forceCheckGround stays true.
	/// </summary>
	int checkGroundCount;
	
	/// <summary>
	/// Compared with shortNameHash of the layer 0 state, so each string must match the animator
	/// state name exactly.
	/// </summary>
	int idleState		= Animator.StringToHash("IDLE_state01");
	int walkState		= Animator.StringToHash("Walk_Cycle");
	int jumpState		= Animator.StringToHash("Jumping");
	int slidingState0	= Animator.StringToHash("slide_In");
	int slidingState1	= Animator.StringToHash("Slide_Cycle");
	int damageState		= Animator.StringToHash("hitWall01");
	int spellState		= Animator.StringToHash("Spell_State");
	int attackState		= Animator.StringToHash("Attack_State");
	
	
	// SOUNDS :
	[Header("SOUNDS :")]
	public int seRun0 = 169;
	/// <summary>
	/// Together with seRun0, one of the three running sound ids is picked each fixed step from
	/// Forward_float while the walk state is current.
	/// </summary>
	public int seRun1 = 170;
	public int seRun2 = 171;
	public int seJump = 173;
	public int seLanding = 174;
	public int seSliding = 168;
	
	
	/// <summary>
	/// isActive also decides whether the run and sliding sounds are played.
	/// </summary>
	public void SetActive(bool b)
	{
		isActive = b;
		base_joint.SetActive(b);
	}


	/// <summary>
	/// Runs the base setup first, then records the collider shape, fetches the Animator and builds
	/// both effect instances under effectNode.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		
		col = GetComponent<CapsuleCollider>();
		if(col!=null) {
			orgColHight = col.height;
			orgColCenter = col.center;
		}

		animator = GetComponent<Animator>();
		
		instanceEffectMagicLv1 = CreateEffect(prefabEffectMagicLv1, effectNode);
		instanceEffectShield = CreateEffect(prefabEffectShield, effectNode);
	}

	/// <summary>
	/// Resolves missing references lazily and reports true only after the Animator itself is
	/// initialized; every successful call also marks the character as grounded.
	/// </summary>
	public override bool IsInitialized()
	{
		if(charactorBase==null) {
			charactorBase = GetComponentInParent<CharactorBase>();
		}

		if(animator==null) {
			animator = GetComponent<Animator>();
		}

		if(charactorBase!=null && animator!=null && animator.isInitialized) {
			animator.SetBool("Grounded_bool", true);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns null when the prefab or parent is missing; otherwise returns the instance disabled.
	/// </summary>
	GameObject CreateEffect(GameObject prefab, Transform parent) {
		if(prefab!=null && parent!=null) {
			GameObject go = UnityEngine.Object.Instantiate<GameObject>(prefab);
			if(go!=null) {
				// Parenting comes first so the local position, scale and rotation copied from the
				// prefab are taken relative to the new parent.
				go.transform.parent = parent;
				go.transform.localPosition = prefab.transform.localPosition;
				go.transform.localScale = prefab.transform.localScale;
				go.transform.localRotation = prefab.transform.localRotation;
				
				go.SetActive(false);
			}
			return go;
		}
		return null;
	}


	public override bool DoIntroDemo(int type)
	{
		animator.SetInteger("Intro_Index_Int", type);
		animator.SetTrigger("Intro_Trigger");
		
		// Cleared again in OnFixedUpdate once the walk state is reached.
		isIntro = true;
		
		return true;
	}

	/// <summary>
	/// Accepted only from the walk state while not already jumping; the jump itself happens in the
	/// next OnFixedUpdate.
	/// </summary>
	public override bool DoJump(float jumpPower)
	{
		if(isJumping==false && currentBaseState.shortNameHash==walkState)
		{
			isJumping = true;
			forceJump = true;
			forceJumpPower = jumpPower;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skips the state checks and does not set isJumping; OnFixedUpdate sets it when the impulse is
	/// applied.
	/// </summary>
	public void ForceJump(float jumpPower) {
		forceJump = true;
		forceJumpPower = jumpPower;
	}
	
	/// <summary>
	/// Accepted only from the walk state; the running sound is stopped before the sliding sound
	/// starts.
	/// </summary>
	public override bool DoSliding()
	{
		if(currentBaseState.shortNameHash == walkState)
		{
			animator.SetTrigger("Slide_trigger");
			AudioManager.Instance.StopSE(currentSeRun);
			if(isActive) AudioManager.Instance.PlaySE(seSliding, 0f);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Drops any queued jump and clears the other action triggers so none of them fires after the
	/// hit reaction.
	/// </summary>
	public override bool DoDamage(int type)
	{
		forceJump = false;
		
		animator.ResetTrigger("Slide_trigger");
		animator.ResetTrigger("Attack_trigger");
		animator.ResetTrigger("Spell_trigger");
		animator.ResetTrigger("Jumping_trigger");
		
		animator.SetTrigger("Dam_hit_trigger");
		
		AudioManager.Instance.StopSE(currentSeRun);
		return true;
	}
	
	public override bool DoWin() {
		animator.SetTrigger("Win_trigger");
		
		return true;
	}
	
	public override bool DoLose() {
		animator.SetTrigger("Loose_trigger");
		
		return true;
	}
	
	/// <summary>
	/// Reports success even when no shield instance exists.
	/// </summary>
	public override bool DoBoost(bool b)
	{
		if(instanceEffectShield!=null) {
			instanceEffectShield.SetActive(b);
		}
		return true;
	}
	
	/// <summary>
	/// The type argument is not used; the attack is accepted only from the walk state.
	/// </summary>
	public override bool DoAttack(int type)
	{
		if(currentBaseState.shortNameHash == walkState)
		{
			animator.SetTrigger("Attack_trigger");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only type 1 has an effect; other types only set the animator parameters.
	/// </summary>
	public override bool DoSpell(int type)
	{
		animator.SetInteger("Spell_Type", type);
		animator.SetTrigger("Spell_trigger");
		
		switch(type) {
			case 1:
				if(instanceEffectMagicLv1!=null) {
					// Turning the effect off first means an already active instance is re-enabled
					// rather than left running as is.
					instanceEffectMagicLv1.SetActive(false);
					instanceEffectMagicLv1.SetActive(true);
				}
				break;
		}
		
		return true;
	}

	public void ShowShieldEffect(bool b) {
		if(instanceEffectShield!=null) {
			instanceEffectShield.SetActive(b);
		}
	}
	
	public override bool DoContinue()
	{
		animator.SetTrigger("Intro_skip_trriger");
		
		return true;
	}
	
	
	/// <summary>
	/// Sets the trigger only from the walk state but returns true either way.
	/// </summary>
	public bool DoTouch()
	{
		if(currentBaseState.shortNameHash == walkState)
		{
			animator.SetTrigger("Touch_trigger");
		}
		return true;
	}
	
	public bool DoCatch()
	{
		if(currentBaseState.shortNameHash == walkState)
		{
			animator.SetTrigger("Touch_trigger");
		}
		return true;
	}
	
	/// <summary>
	/// Pushes the movement values to the animator and caches the current state, which the state
	/// gates read until the next frame.
	/// </summary>
	protected override void OnUpdate() {
		base.OnUpdate();
		
		animator.SetFloat("Forward_float", Forward_float);
		animator.SetFloat("Rotate_float", Rotate_float);
		
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
	}
	
	protected override void OnFixedUpdate()
	{
		//-------------------------------------------------------
		//	col
		//-------------------------------------------------------
		if(col!=null) {
			// Restoring the shape first means the shrunken slide shape lasts only as long as the
			// slide states.
			col.height = orgColHight;
			col.center = orgColCenter;
		}
		
		//-------------------------------------------------------
		//	check ground
		//-------------------------------------------------------
		bool wasOnGround = animator.GetBool("Grounded_bool");
		// Grounded means any floorMask collider within 1 unit of the rigidbody's position while it
		// is not rising from a jump, so the steps right after a take-off are not taken for a landing.
		Collider[] overlaps = Physics.OverlapSphere(rigidbody.transform.position, 1.0f, floorMask);
		bool isOnGround = overlaps.Length > 0 && !(isJumping && rigidbody.velocity.y > 0f) ? true : false;
		animator.SetBool("Grounded_bool", isOnGround);
		// The landing sound plays only on the step where ground contact changes from false to
		// true.
		if(!wasOnGround && isOnGround) PlayInGameSE(seLanding);
		//-------------------------------------------------------
		//	状態取得
		//-------------------------------------------------------
		isAttack = currentBaseState.IsTag("attack");
		
		// Stays 0 unless walking above 0.3; for example, Forward_float 1.0 is above 0.9 but not
		// above 1.5, so seRun1 is chosen.
		int seId = 0;
		if(currentBaseState.shortNameHash == walkState)
		{
			// Reaching the walk state ends both the intro and any jump.
			isIntro = false;
			isJumping = false;
			
			if(Forward_float>1.5) {
				seId = seRun2;
			} else if(Forward_float>0.9) {
				seId = seRun1;
			} else if(Forward_float>0.3) {
				seId = seRun0;
			}
		}
		else
		{
			// Any state other than walk stops the running loop.
			if(currentSeRun!=0) {
				AudioManager.Instance.StopSE(currentSeRun);
				currentSeRun = 0;
			}
			
			if(currentBaseState.shortNameHash == damageState)
			{
				isJumping = false;
			}
			else if(currentBaseState.shortNameHash == jumpState)
			{
				isJumping = true;
			}
			else if(currentBaseState.shortNameHash == attackState)
			{
			}
			else if(currentBaseState.shortNameHash == slidingState0 ||
					currentBaseState.shortNameHash == slidingState1 )
			{
				// A height of 0.8 with its centre at 0.4 keeps the bottom of the capsule at local
				// y 0.
				if(col!=null) {
					col.height = 0.8f;
					col.center = new Vector3(0f, 0.4f, 0f);
				}
			}
			else if(currentBaseState.shortNameHash == idleState)
			{
				isJumping = false;
			}
		}
		
		// The velocity is zeroed first so each jump starts from rest; the impulse is scaled by
		// mass, so forceJumpPower becomes the change in speed along local up, e.g. 8 gives 8 units
		// per second at any mass.
		if(forceJump) {
			forceJump = false;
			
			if(rigidbody!=null) {
				rigidbody.velocity = Vector3.zero;
				rigidbody.AddRelativeForce(Vector3.up * forceJumpPower * rigidbody.mass, ForceMode.Impulse);
				
				animator.SetTrigger("Jumping_trigger");
				// Cleared at once so the rest of this step already treats the character as
				// airborne.
				animator.SetBool("Grounded_bool", false);
				
				AudioManager.Instance.StopSE(currentSeRun);
				PlayInGameSE(seJump);
				
				isJumping = true;
				checkGroundCount = 2;
				
				charactorBase.OnJump();
			}
		}
		
		if(gameSceneController!=null) {
			if(gameSceneController.isInPlay) {
				// A new sound starts only when the chosen one is not already playing, e.g. going
				// from seRun0 to seRun1 stops the old loop and starts the new one.
				if(seId!=0 && (AudioManager.Instance.IsPlayingSE(seId)==false)) {
					if(currentSeRun!=0) {
						AudioManager.Instance.StopSE(currentSeRun);
					}
					currentSeRun = seId;
					if(isActive) PlayInGameSE(currentSeRun);
				}
			} else {
				// Outside play the running loop is stopped and forgotten.
				AudioManager.Instance.StopSE(currentSeRun);
				currentSeRun = 0;
			}
		}
		
		
		if(checkGroundCount>0) checkGroundCount--;
		
		// Stays true while jumping, while off the ground and for the two steps after a jump
		// starts.
		forceCheckGround = (isJumping || isOnGround==false || checkGroundCount>0) ? true : false;
		
		base.OnFixedUpdate();
	}

	public override bool IsIntro()
	{
		return isIntro;
	}
	
	public override bool IsSliding()
	{
		// Reads the animator directly instead of the cached state, and refreshes that cache as
		// well.
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
		return (currentBaseState.shortNameHash == slidingState0 || currentBaseState.shortNameHash == slidingState1);
	}
	
	public override bool IsJumping()
	{
		return isJumping;
	}
	
	public override bool IsAttack()
	{
		return isAttack;
	}
	
	public override bool IsOnGround()
	{
		return animator.GetBool("Grounded_bool");
	}
	
	/// <summary>
	/// Forwards to the Player found among the parents; nothing happens when there is none.
	/// </summary>
	public void EnableSlidingCollision() {
		Player p = GetComponentInParent<Player>();
		if(p!=null) {
			p.EnableSlidingCollision(true);
		}
	}
	public void DisableSlidingCollision() {
		Player p = GetComponentInParent<Player>();
		if(p!=null) {
			p.EnableSlidingCollision(false);
		}
	}
}

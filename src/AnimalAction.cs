/*
 * Drives an animal character's Animator from action requests and physics steps. Jump, slide,
 * attack and spell requests succeed only while the cached base-layer state is the walk cycle, and
 * each success sets an animator trigger. OnFixedUpdate refreshes that cached state, restores the
 * collider size, recomputes the grounded flag from an overlap sphere against floorMask, clears
 * isJumping on landing and applies any jump queued by DoJump or ForceJump. OnUpdate pushes
 * Forward_float and Rotate_float into the animator each frame. Initialize must run first, because
 * it fetches the animator, collider and Player.
 */
using UnityEngine;

public class AnimalAction : CharactorAction
{
	protected CapsuleCollider col;
	protected AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Collider height and center captured in Initialize; OnFixedUpdate writes them back every
	/// physics step.
	/// </summary>
	protected float orgColHight;
	protected Vector3 orgColCenter;
	/// <summary>
	/// State hashes for comparison with currentBaseState.shortNameHash; the shown code compares
	/// only walkState and slidingState.
	/// </summary>
	protected int idleState = Animator.StringToHash ("IDLE_state01");
	protected int walkState = Animator.StringToHash ("Walk_Cycle");
	protected int jumpState = Animator.StringToHash ("Jumping");
	protected int slidingState = Animator.StringToHash ("Slide_Cycle");
	protected int damageState = Animator.StringToHash ("hitWall01"); 
	protected int spellState = Animator.StringToHash ("Spell_State"); 
	protected int attackState = Animator.StringToHash ("Attack_State");
	protected bool isJumping;
	protected bool isAttack;
	protected bool isIntro;
	private Player player;
	/// <summary>
	/// A jump queued by DoJump or ForceJump, consumed and cleared by the next OnFixedUpdate.
	/// </summary>
	private bool forceJump;
	private float forceJumpPower;
	public override void Initialize ()
	{
		base.Initialize();
		this.col = GetComponent<CapsuleCollider>();
		if (this.col != null) {
			this.orgColHight = this.col.height;
			this.orgColCenter = this.col.center;
		}
		this.animator = GetComponent<Animator>();
		this.player = GameObject.FindObjectOfType<Player>();
	}
	/// <summary>
	/// As a side effect, marks the character grounded once the animator is ready, so it starts in a
	/// grounded state.
	/// </summary>
	public override bool IsInitialized ()
	{
		if(this.animator != null && this.animator.isInitialized) {
			this.animator.SetBool("Grounded_bool", true);
			return true;
		}
		return false;
	}
	public override bool DoIntroDemo(int type)
	{
		this.animator.SetInteger("Intro_Index_Int", type);
		this.isIntro = true;
		return true;
	}
	/// <summary>
	/// Only queues the jump; the impulse is applied in OnFixedUpdate. Refused while already jumping
	/// or when not in the walk cycle.
	/// </summary>
	public override bool DoJump(float jumpPower)
	{
		if (!this.isJumping && this.currentBaseState.shortNameHash == this.walkState) {
			this.isJumping = true;
			this.forceJump = true;
			this.forceJumpPower = jumpPower;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same as DoJump but skips the jumping and walk-state checks.
	/// </summary>
	public void ForceJump(float jumpPower)
	{
		this.isJumping = true;
		this.forceJump = true;
		this.forceJumpPower = jumpPower;
	}

	public override bool DoSliding()
	{
		if (this.currentBaseState.shortNameHash == this.walkState) {
			this.animator.SetTrigger("Slide_trigger");
			return true;
		}
		return false;
	}
	public override bool DoDamage(int type)
	{
		this.animator.SetTrigger("Dam_hit_trigger");
		return true;
	}
	public override bool DoWin()
	{
		this.animator.SetTrigger("Win_trigger");
		return true;
	}
	public override bool DoLose()
	{
		this.animator.SetTrigger("Loose_trigger");
		return true;
	}
	/// <summary>
	/// Has no effect and reports success.
	/// </summary>
	public override bool DoBoost(bool b)
	{
		return true;
	}
	public override bool DoAttack(int type)
	{
		if (this.currentBaseState.shortNameHash == this.walkState) {
			this.animator.SetTrigger("Attack_trigger");
			return true;
		}
		return false;
	}
	public override bool DoSpell(int type)
	{
		if (this.currentBaseState.shortNameHash == this.walkState) {
			this.animator.SetTrigger("Spell_trigger");
			return true;
		}
		return false;
	}
	public override bool DoContinue()
	{
		this.animator.SetTrigger("Intro_skip_trriger");
		return true;
	}


	/// <summary>
	/// The player's local x tells its side: negative x gives 1/10 = 0.1, otherwise -0.1. Because
	/// the Rotate_float field is set, OnUpdate keeps sending that value afterwards. Returns true
	/// even without a player.
	/// </summary>
	public bool LookPlayer()
	{
		if (this.player != null) {
			var pos = this.transform.InverseTransformPoint (player.transform.position);
			Rotate_float = pos.x < 0 ? 1 : -1;
			Rotate_float /= 10;
			this.animator.SetTrigger("Look_trigger");
			this.animator.SetFloat("Rotate_float", Rotate_float);
		}
		return true;
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate();
		this.animator.SetFloat("Forward_float", this.Forward_float);
		this.animator.SetFloat("Rotate_float", this.Rotate_float);
}
	protected override void OnFixedUpdate ()
	{
		base.OnFixedUpdate();
		// Cached first, so the gated Do methods called later see this step's state.
		this.currentBaseState = this.animator.GetCurrentAnimatorStateInfo (0);
		// The grounded value from the previous step, used to detect the false-to-true landing
		// edge.
		bool isGround = this.animator.GetBool("Grounded_bool");
		if (this.col != null) {
			this.col.height = this.orgColHight;
			this.col.center = this.orgColCenter;
		}
		
		// Counts as grounded when any floorMask collider lies within 1 unit of the rigidbody and it
		// is not rising from a jump, so the steps right after a take-off are not taken for a landing.
		Collider[] hitColliders = Physics.OverlapSphere (this.rigidbody.transform.position, 1.0f, (int)floorMask);
		bool isHit = hitColliders.Length > 0 && !(this.isJumping && this.rigidbody.velocity.y > 0f);
		this.animator.SetBool("Grounded_bool", isHit);
		// Landing: the character was airborne and is now touching the floor.
		if (!isGround && isHit) {
			this.isJumping = false;
		}
		this.isAttack = this.animator.GetCurrentAnimatorStateInfo(0).IsTag("attack");
		// The intro ends once the walk cycle is reached.
		if (this.currentBaseState.shortNameHash == this.walkState) {
			this.isIntro = false;
		}
		if (forceJump) {
			forceJump = false;
			if (this.rigidbody != null) {
				// Zeroing first makes jump height independent of the current fall speed.
				// Impulse divides by mass, so the upward speed becomes jumpPower whatever the
				// mass, e.g. 2.4.
				this.rigidbody.velocity = Vector3.zero;
				this.rigidbody.AddRelativeForce(Vector3.up * this.forceJumpPower * this.rigidbody.mass, ForceMode.Impulse);
				this.animator.SetTrigger ("Jumping_trigger");
				// Cleared at once; the rising-velocity check keeps it false until the character is
				// falling or still.
				this.animator.SetBool("Grounded_bool", false);
				this.isJumping = true;
				this.charactorBase.OnJump();
			}
		}
	}
	public override bool IsSliding()
	{
		// Re-reads the state instead of relying on the cached value.
		this.currentBaseState = this.animator.GetCurrentAnimatorStateInfo(0);
		return this.currentBaseState.shortNameHash == this.slidingState;
	}
	public override bool IsJumping()
	{
		return this.isJumping;
	}
	public override bool IsAttack()
	{
		return this.isAttack;
	}
	/// <summary>
	/// Returns the flag written in OnFixedUpdate.
	/// </summary>
	public override bool IsOnGround()
	{
		return animator.GetBool("Grounded_bool");
	}
}

/*
 * Seed hazard spawned by Boss_910000 that bounces until the player passes it or strikes it. A
 * non-stomping player attack deactivates it and starts deathTimer, and Update then flies it toward
 * the current enemy and calls that enemy's DoDamage on arrival. Any other hit just plays a sound
 * and destroys it.
 */
using UnityEngine;

public class Boss_910000_Attack_Seed : ObjectBase
{
	#region Local_param
	private const float deathTime = 0.7f;
	#endregion
	
	#region Local_variable
	private Rigidbody rigidbody;
	private float deathTimer;
	private Vector3 lastVelocity;
	#endregion
	
	#region Overridden_functions
	private void Awake()
	{
		Activate(true);
	}
	
	private void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
	}
	
	private void Update()
	{
		GameSceneController gameSceneController = GameSceneController.Instance;

		if(isActive)
		{
			if (gameSceneController != null)
			{
				Player player = gameSceneController.player;
				if (player != null)
				{
					Vector3 pos = transform.InverseTransformPoint(player.transform.position);
					if(pos.z > 3.0f)
					{
						Destroy(gameObject);
						return;
					}
				}
			}

			if(rigidbody != null)
			{
				Vector3 velocity = rigidbody.velocity;
				// A vertical velocity that turns from downward to upward marks a bounce, which
				// plays a sound.
				if(velocity.y > 0.0f && lastVelocity.y < 0.0f)
				{
					AudioManager.Instance.PlaySE("rq_se_141", 0.0f);
				}
				lastVelocity = velocity;
			}
		
		}

		if(deathTimer > 0)
		{
			deathTimer -= Time.deltaTime;
			Vector3 targetPos = gameSceneController.currentEnemy.charactor.transform.position;
			targetPos.y += 3.0f;
			// As deathTimer falls, the weight on the current position shrinks, so the seed closes
			// on the point 3 units above the enemy faster each frame. Within 0.8 units it is
			// destroyed and deals one hit.
			transform.position = Vector3.Lerp(targetPos, transform.position, deathTimer / deathTime);
			float distance = Vector3.Magnitude(transform.position - targetPos);
			if(distance < 0.8f)
			{
				AudioManager.Instance.PlaySE("rq_se_142", 0.0f);
				Destroy(gameObject);
				gameSceneController.currentEnemy.DoDamage(0);
			}
		}
	}

	public override void Hit()
	{
		AudioManager.Instance.PlaySE(soundHit, 0.0f);
		Destroy(gameObject);
	}
	
	public override void HitAttack(Player.ATTACK_TYPE type)
	{
		// A stomp leaves the seed active and bouncing.
		if(type != Player.ATTACK_TYPE.STOMPING)
		{
			isActive = false;
			deathTimer = deathTime;
			AudioManager.Instance.PlaySE("rq_se_027", 0.0f);
		}
	}
	#endregion
}

/*
 * Branch hazard spawned by Boss_910000. It is active from Awake, deactivated when hit, and
 * destroyed once the player is more than 3 units ahead along its local z axis.
 */
using UnityEngine;

public class Boss_910000_Attack_Branch : ObjectBase
{
	#region Overridden_functions
	private void Awake()
	{
		Activate(true);
	}
	
	private void Start()
	{
	}

	private void Update()
	{
		GameSceneController gameSceneController = GameSceneController.Instance;
		if (gameSceneController != null)
		{
			Player player = gameSceneController.player;
			if (player != null)
			{
				if(transform.InverseTransformPoint(player.transform.position).z > 3.0f)
				{
					Destroy(gameObject);
					return;
				}
			}
		}
	}

	public override void Hit()
	{
		base.Hit();

		Activate(false);
	}
	#endregion
}

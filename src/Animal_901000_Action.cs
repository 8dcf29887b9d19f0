/*
 * Adds a level-one magic effect that is hidden on initialization and restarted, by turning it off
 * and on, each time the base spell succeeds.
 */
using UnityEngine;


public class Animal_901000_Action : AnimalAction
{
	public GameObject efx_magicLv1;
	
	public override void Initialize()
	{
		base.Initialize();
		
		if(efx_magicLv1 != null)
		{
			efx_magicLv1.SetActive(false);
		}
	}

	public override bool DoSpell(int type)
	{
		if(base.DoSpell(type))
		{
			if(efx_magicLv1 != null)
			{
				efx_magicLv1.SetActive(false);
				efx_magicLv1.SetActive(true);
			}
			return true;
		}
		return false;
	}
}

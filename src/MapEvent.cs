/*
 * A trigger volume that hands itself, with its event and numeric parameters, to the CharactorBase
 * of whatever enters, searching parent objects too.
 */
using UnityEngine;

public class MapEvent : MonoBehaviour
{
	public MAP_EVENT evt;
	public int paramN;
	public float paramF;

	void OnTriggerEnter(Collider other)
	{
		CharactorBase charactor = other.gameObject.GetComponent<CharactorBase>();
		if (charactor == null)
		{
			// プレイヤーの子が当たり判定を受けることがあるので
			charactor = other.gameObject.GetComponentInParent<CharactorBase>();
		}

		if (charactor)
		{
			charactor.OnMapEvent(this);
		}
	}
}

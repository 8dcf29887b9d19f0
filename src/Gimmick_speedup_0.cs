using UnityEngine;

public class Gimmick_speedup_0 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fires once per entry. The lookup also accepts a collider on a child of the Player object.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Player player = other.gameObject.GetComponent<Player>();
		if(player == null)
		{
			player = other.gameObject.GetComponentInParent<Player>();
		}
		if(player != null)
		{
			player.OnEnterSpeedupGimmick();
		}
	}
}

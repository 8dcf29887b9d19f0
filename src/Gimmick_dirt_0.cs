using UnityEngine;

public class Gimmick_dirt_0 : MonoBehaviour {

	public float brakeStayDirt = 0.9f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Brakes the player on every physics step spent inside the trigger. A collider on a child
	/// object still resolves to the parent Player.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		Player player = other.gameObject.GetComponent<Player>();
		if(player == null)
		{
			player = other.gameObject.GetComponentInParent<Player>();
		}
		if(player != null)
		{
			player.OnStayDirt(brakeStayDirt);
		}
	}
}

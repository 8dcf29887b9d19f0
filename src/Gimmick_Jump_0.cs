/*
 * Launches any object carrying PlayerAction that enters the trigger: it plays the child animation
 * from the start, disables the mesh collider, shows the virtual floor, forces a jump with
 * jumpPower and plays a sound. Update watches for the animation to stop, and Reset then restores
 * the idle state.
 */
using UnityEngine;

public class Gimmick_Jump_0 : MonoBehaviour
{
	public GameObject virtualFloor;
	Animation animation;
	public MeshCollider meshCollider;
	bool isPlaying = false;

	public float jumpPower=6f;
	public string seActive="rq_se_053";

	// Use this for initialization
	void Awake ()
	{
		animation = GetComponentInChildren<Animation>();
		meshCollider = GetComponentInChildren<MeshCollider>();
		// Reset runs here so the gimmick starts idle: the animation is posed at its first frame
		// and disabled, the collider is on and the virtual floor is hidden.
		Reset();
	}

	void Reset()
	{
		isPlaying = false;
		if(animation != null)
		{
			animation.Stop();
			animation.playAutomatically = false;
			animation.clip.SampleAnimation(animation.gameObject, 0.0f);
			animation.enabled = false;
		}

		if(meshCollider != null)
		{
			meshCollider.enabled = true;
		}

		if(virtualFloor != null)
		{
			virtualFloor.SetActive( false );
		}

	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// isPlaying keeps this from resetting every frame while idle, so a reset happens only
		// after a triggered animation has finished.
		if(isPlaying && animation != null && animation.isPlaying == false)
		{
			Reset();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		PlayerAction action = other.gameObject.GetComponent<PlayerAction>();
		if( action != null )
		{
			isPlaying = true;

			if(animation != null)
			{
				animation.enabled = true;
				animation.Rewind();
				animation.Play();
			}
			if(meshCollider != null)
			{
				meshCollider.enabled = false;
			}

			if(virtualFloor != null)
			{
				virtualFloor.SetActive( true );
			}

			action.ForceJump(jumpPower);
			AudioManager.Instance.PlaySE( seActive, 0.0f);

		}

	}
}

/*
 * Physics item that plays a drop sound once: on the first frame its vertical velocity turns from
 * negative to positive while playSound is set. It destroys itself once it is more than 3 units
 * behind the player along the player's local z.
 */
using UnityEngine;

public class DroppedItem : MonoBehaviour
{
  public Player player;
  private Rigidbody rb;
  private Vector3 lastVel;
  public string soundDrop = "rq_se_030";
  public bool playSound;

	// Use this for initialization
	void Awake ()
  {
    rb = GetComponent<Rigidbody> ();
    rb.centerOfMass = new Vector3 (0.0f, -0.4f, 0.0f);
  }

  void Start ()
  {
  }

	// Update is called once per frame
	void Update ()
  {
    if (rb != null)
    {
      var velocity = rb.velocity;
      if ((velocity.y > 0.0f) && (lastVel.y < 0.0f) && playSound)
      {
        playSound = false;
        AudioManager.Instance.PlaySE (soundDrop);
      }
      lastVel = velocity;
    }

    if (player != null)
    {
      var localPos = player.transform.InverseTransformPoint (transform.position);
      if (localPos.z < -3.0f)
      {
        GameObject.Destroy (this.gameObject);
      }
    }
  }
}

/*
 * Moves this object from start toward end, adding acceleration along the direction to end each
 * frame. Within 0.8 units of end it snaps back to start and restores initV, so the flight loops.
 */
using UnityEngine;

public class GravityHoming : MonoBehaviour {


	public float maxSpeedA = 2.0f;
	public float maxSpeedB = 2.0f;

	public Transform start;
	public Transform end;
	public Vector3 initV;

	Vector3 velocity;

	// Use this for initialization
	void Start () {
		velocity = initV;
		transform.position = start.position;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 pos = transform.position;
		Vector3 dir = end.position - pos;

		if (dir.magnitude > 0.8f)
		{
			dir = dir.normalized;
			// Velocity accumulates rather than being replaced, so the path bends from initV toward
			// end.
			velocity += dir * maxSpeedA * Time.deltaTime;
			
			pos += velocity * maxSpeedB * Time.deltaTime;
		}
		else
		{
			velocity = initV;

			pos = start.position;
		}

		transform.position = pos;
	}
}

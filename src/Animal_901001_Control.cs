/*
 * Steers an animal sideways between lanes. On each Think, while control is enabled and the animal
 * is grounded, it probes ahead for colliders on probeMask. When the centre probe is blocked it
 * moves away from the blocked side, or jumps if all three probes hit. When nothing is ahead, it
 * picks a random lane on a timer. It then moves pos.x toward targetLane and keeps it within the
 * lane span.
 */
using UnityEngine;
using System;

public class Animal_901001_Control : Animal
{
	private float waitLaneChange;
	private float targetLane;
	private float slideSpeed;
	public GameObject probe;
	public LayerMask probeMask;
	protected override void OnStart ()
	{
		base.OnStart();
		slideSpeed = 0;
	}
	protected override void OnFixedUpdate ()
	{
		base.OnFixedUpdate ();
	}
	protected override bool Think (ref Vector3 pos)
	{
		base.Think(ref pos);
		if (enableControl && animalAction.IsOnGround()) {
			// Half the lane span: LaneMax 5 gives 5>>1 = 2, so with LaneWidth 2 the limit is ±4.
			float len = (config.LaneMax >> 1) * config.LaneWidth;
			// The probe reaches further at speed: speed 20 gives 1 + 2 = 3 units. It is negated to
			// look behind when the spline is run in reverse.
			float probeDistance = 1.0f + this.speed / 10;
			if (splineReverse) {
				probeDistance = -probeDistance;
			}
			// Probe sphere of radius 0.3 at local (0, 0.5, distance), counting triggers too.
			bool c = Physics.OverlapSphere(animalAction.transform.TransformPoint (new Vector3 (0, 0.5f, probeDistance)), 0.3f, (int)probeMask, QueryTriggerInteraction.Collide).Length > 0;
			if (c) {
				
				
				bool l = Physics.OverlapSphere(animalAction.transform.TransformPoint (new Vector3 (-0.6f, 0.5f, probeDistance)), 0.3f, (int)probeMask, QueryTriggerInteraction.Collide).Length > 0;
				bool r = Physics.OverlapSphere(animalAction.transform.TransformPoint (new Vector3 (0.6f, 0.5f, probeDistance)), 0.3f, (int)probeMask, QueryTriggerInteraction.Collide).Length > 0;
				
				
				bool isJump = false;
				if (c && l && r) {
					isJump = true;
				} else if (c && l) {
					targetLane = pos.x + config.LaneWidth;
					waitLaneChange = 1;
					slideSpeed = 0.2f;
				} else if (c && r) {
					targetLane = pos.x - config.LaneWidth;
					waitLaneChange = 1;
					slideSpeed = -0.2f;
				} else if (c) {
					// Steps toward zero: pos.x 2 targets 2 − LaneWidth, while pos.x ≤ 0 targets
					// pos.x + LaneWidth.
					bool isLeft = pos.x > 0;
					waitLaneChange = 1;
					targetLane = pos.x + (isLeft ? -config.LaneWidth : config.LaneWidth);
					slideSpeed =  isLeft? -0.2f : 0.2f;
				}
				
				if (isJump) {
					animalAction.DoJump (2.4f);
					slideSpeed = 0.0f;
				}
			} else {
				slideSpeed += UnityEngine.Random.Range (-10, 10)/20.0f;
				waitLaneChange -= Time.deltaTime;
				if (waitLaneChange < 0) {
					// The integer overload of Range excludes its maximum, so this always waits 1
					// second.
					waitLaneChange = UnityEngine.Random.Range (1, 2);
					// A random lane index from 0 to LaneMax−1, centred: LaneMax 5 gives −2..2
					// lanes times LaneWidth.
					targetLane = (UnityEngine.Random.Range (0, config.LaneMax)- (config.LaneMax >> 1)) * config.LaneWidth;
				}
			}

			// Speed is the remaining distance, capped at 5 units per second, so movement slows as
			// the animal nears the target lane.
			slideSpeed = Mathf.Clamp(targetLane - pos.x, -5f, 5f);
			pos.x += slideSpeed * Time.deltaTime;
			pos.x = Mathf.Clamp(pos.x, -len, len);
		}
		return true;
	}
}

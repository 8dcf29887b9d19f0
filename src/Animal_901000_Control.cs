/*
 * Animal variant whose Think adds obstacle avoidance and random lane wandering on top of the base
 * throw logic. It steers pos.x toward targetLane while control is on and the animal is grounded.
 * Spheres probe ahead at the centre, left and right; a blocked path leads to a one-lane shift or a
 * jump, and a clear path sometimes picks a random lane.
 */
using UnityEngine;


public class Animal_901000_Control : Animal
{
	float waitLaneChange;
	float targetLane;
	float slideSpeed;

    public GameObject probe;
    public LayerMask probeMask;

	protected override void OnStart()
	{
		base.OnStart();
		slideSpeed = 0;
	}
	
	protected override void OnFixedUpdate()
	{
		base.OnFixedUpdate();
	}
	
	protected override bool Think(ref Vector3 pos)
	{
		base.Think(ref pos);
		
		if (enableControl && animalAction.IsOnGround())
		{
			float maxPosX = ((config.LaneMax >> 1) * config.LaneWidth);
			// Probe reach grows with speed (speed 20 reaches 3 units ahead) and is negated when
			// reversed, since probes use the action transform's local space.
			float distance = 1.0f + this.speed / 10.0f;
			if (this.splineReverse)
			{
				distance *= -1;
			}

			bool avoidCenter = Physics.OverlapSphere(this.animalAction.transform.TransformPoint(new Vector3(0f, 0.5f, distance)), 0.3f, probeMask, QueryTriggerInteraction.Collide).Length > 0;
			if (avoidCenter) {
				//先行回避を使う
				bool avoidLeft = Physics.OverlapSphere(this.animalAction.transform.TransformPoint(new Vector3(-0.6f, 0.5f, distance)), 0.3f, probeMask, QueryTriggerInteraction.Collide).Length > 0;
				bool avoidRight = Physics.OverlapSphere(this.animalAction.transform.TransformPoint(new Vector3(+0.6f, 0.5f, distance)), 0.3f, probeMask, QueryTriggerInteraction.Collide).Length > 0;

				bool isJump = false;
				// All three blocked means a jump with power 2.4. Centre and left blocked shift one
				// lane right, centre and right shift one lane left, and centre alone shifts one
				// lane toward the middle.
				if (avoidCenter && avoidLeft && avoidRight) {
					isJump = true;
				}
				else if (avoidCenter && avoidLeft)
				{
                    targetLane = pos.x + config.LaneWidth;
					waitLaneChange = 1.0f;
					slideSpeed = +0.2f;
				}
				else if (avoidCenter && avoidRight)
				{
                    targetLane = pos.x - config.LaneWidth;
					waitLaneChange = 1.0f;
					slideSpeed = -0.2f;
				}
				else if (avoidCenter)
				{
					bool rev = ((pos.x > 0f) ? true : false);
					waitLaneChange = 1.0f;
					targetLane = pos.x + ((rev) ? -config.LaneWidth : +config.LaneWidth);
					slideSpeed = ((rev) ? -0.2f : +0.2f);
				}

				//障害物にジャンプする
				if (isJump)
				{
					animalAction.DoJump(2.40f);
					slideSpeed = 0.0f;
				}
			} else {
				//移動する
				slideSpeed += (Random.Range(-10, 10) / 20.0f);
				waitLaneChange -= Time.deltaTime;
				if (waitLaneChange < 0) {
					// The int overload excludes 2, so the next random lane change comes after 1
					// second; the lanes run from -(LaneMax>>1) upward, so LaneMax 5 gives -2 to +2
					// lanes.
					waitLaneChange = Random.Range(1, 2);
					targetLane = (Random.Range(0, config.LaneMax) - (config.LaneMax >> 1)) * config.LaneWidth;
				}
			}

			// Sideways speed is the gap to the target lane, clamped to ±5 units per second; a gap
			// of 1.2 moves 1.2*deltaTime this frame.
			slideSpeed = Mathf.Clamp(targetLane - pos.x, -5, 5);
			pos.x += (slideSpeed * Time.deltaTime);
			pos.x = Mathf.Clamp(pos.x, -maxPosX, +maxPosX);
		}
		
		return true;
	}
}

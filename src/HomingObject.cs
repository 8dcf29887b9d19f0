/*
 * Moves target along a Spline whose middle node gets a random offset, stepping a 0 to 1 parameter
 * in FixedUpdate. When the parameter passes 1, init resets it, returns homingNode to homingStart
 * and picks a new offset, so the run repeats.
 */
using UnityEngine;

public class HomingObject : MonoBehaviour {


	public float r = 1.5f;
	public float speedMin = 0.1f;
	public float speedMax = 0.1f;
	public float accelaration = 1.5f;

	public Transform homingStart;
	public Transform homingNode;
	public Transform start;
	public Transform end;
	public Transform target;

	public float inter;
	public float speedInit;

	TrakingSplineNode nodeStart;
	TrakingSplineNode nodeMid;
	TrakingSplineNode nodeEnd;

	Spline spline;

	float speed;
	float position;

	// Use this for initialization
	void Awake () {

		speed = speedInit;
		position = 0.0f;

		spline = GetComponent<Spline>();

		nodeStart = transform.FindChild ("NodeStart").GetComponent<TrakingSplineNode>();
		nodeMid = transform.FindChild ("NodeMid").GetComponent<TrakingSplineNode>();
		nodeEnd = transform.FindChild ("NodeEnd").GetComponent<TrakingSplineNode>();

	}
	
	void Start () {
		init();
	}

	void init() {
		homingNode.position = homingStart.position;
		position = 0.0f;
		speed = speedInit;

		// Random.Range with ints excludes the upper bound, so the angle is 30 to 149 degrees; the
		// offset lies on a circle of radius r with positive y, e.g. 90 degrees gives (0, r).
		float rad = Mathf.PI * Random.Range(30, 150) / 180.0f;
		nodeMid.offset.x = Mathf.Cos ( rad ) * r;
		nodeMid.offset.y = Mathf.Sin ( rad ) * r;

		UpdatePos(true);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate () {
		UpdatePos(false);
	}

	void UpdatePos(bool immidiate) {
		if (spline != null && target != null ) {

			speed += accelaration * Time.deltaTime;
			// Speed ends up as a tenth of the spline length, clamped to speedMin..speedMax; e.g.
			// length 5 gives 0.5, which the defaults clamp to 0.1.
			speed = spline.Length / 10.0f;

			if (speed < speedMin) {
				speed = speedMin;
			}

			if (speed > speedMax) {
				speed = speedMax;
			}

			position += speed * Time.deltaTime;


			// Restarting through init and returning early keeps the target from being placed past
			// the spline end on this step.
			if (position > 1.0f) {
				init();
				return;
			}


			Vector3 pos;
			Quaternion rot;

			pos = spline.GetPositionOnSpline(position);
			rot = spline.GetOrientationOnSpline(position);

			target.transform.position = pos;


		}
	}


}

/*
 * Pulls a Rigidbody toward its nearest spline point with an inverse-square force instead of
 * Unity's gravity, which Start disables.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour {
	
	public Spline spline;
	public float gravityConstant = 9.81f;
	public int iterations = 5;

	void Start ()
	{
		GetComponent<Rigidbody>().useGravity = false;
	}

	void FixedUpdate () 
	{
		Rigidbody rigidB = GetComponent<Rigidbody>();

		if(rigidB == null || spline == null)
			return;

		Vector3 closestPoint = spline.GetPositionOnSpline( spline.GetClosestPointParam (rigidB.position , iterations) );
		Vector3 forceVector = closestPoint - rigidB.position;
		// Multiplying by length to the power -3 leaves a force of size
		// gravityConstant*mass/distance²; at distance 2 that is a quarter of gravityConstant*mass.
		Vector3 gravityVector = (forceVector * Mathf.Pow(forceVector.magnitude , -3f)) * gravityConstant * rigidB.mass;
		
		rigidB.AddForce (gravityVector);
	}
}

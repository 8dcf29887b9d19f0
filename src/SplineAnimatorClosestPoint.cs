/*
 * Each frame places this object at the spline point closest to a target transform, shifted along
 * the spline by an offset, and copies the spline's orientation there.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour {

	public Spline spline;
	public Transform target;
	public float offset = 0.0f;
	public WrapMode wMode = WrapMode.Once;

	public int iterations = 5;
	public float diff = 0.5f;

	void Update ()
	{
		if(target == null || spline == null)
			return;

		// Closest point on spline from target, with offset.
		float uValue = WrapValue( spline.GetClosestPointParam ( target.position , iterations) + offset, 0.0f , 1.0f , wMode) ; 
		// With a closest parameter of 0.9 and offset 0.2, Loop gives 0.1 while Once and
		// ClampForever give 1.0; modes not listed pass the sum through unwrapped.
		transform.position = spline.GetPositionOnSpline ( uValue );
		transform.rotation = spline.GetOrientationOnSpline ( uValue );
	}

	// Wrap value. Similar to Mathf.PingPong, but can be set to more than just 0-1.
	float WrapValue ( float v , float start , float end , WrapMode wMode)
	{		
		switch (wMode) 
		{
		case WrapMode.ClampForever:
			return Mathf.Clamp(v , start , end);
			
		case WrapMode.Once:
			return Mathf.Clamp(v , start , end);
			
		case WrapMode.Default:
		case WrapMode.Loop:
			return Mathf.Repeat (v , end-start) + start;
			
		case WrapMode.PingPong:
			return Mathf.PingPong(v , end-start) + start;
			
		default:
			return v;
		}
	}
}

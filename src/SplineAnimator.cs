using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Regular Animator")]
public class SplineAnimator : MonoBehaviour {

	public Spline spline;
	public float offSet = 0.0f;
	public float passedTime = 0.0f;
	public WrapMode wrapMode = WrapMode.Once;
	public float speed = 1.0f;
	
	void Update ()
	{
		// aka time
		passedTime += Time.deltaTime * speed;

		// The offset is added before wrapping into 0..1. Once and ClampForever stop at the end; in
		// Loop, 1.3 becomes 0.3.
		float uValue = WrapValue( passedTime+offSet , 0.0f, 1.0f , wrapMode ) ;
		// Move object along the spline.
		transform.position = spline.GetPositionOnSpline ( uValue );
		// Rotate the object.
		Quaternion rot = spline.GetOrientationOnSpline ( uValue );
		// Rotation eases toward the spline orientation by 4×deltaTime per frame instead of
		// snapping.
		transform.rotation = Quaternion.Lerp ( transform.rotation , rot , 4.0f * Time.deltaTime) ;
	}
	
	// Wrap value. Similar to Mathf.PingPong, but can be set to more than just 0-1.
		float WrapValue ( float v , float start , float end , WrapMode wMode)
		{		
			// Once and ClampForever clamp, Default and Loop repeat, and PingPong reflects (1.3
			// becomes 0.7). Any other mode returns v unchanged.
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

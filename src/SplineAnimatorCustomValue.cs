using UnityEngine;

/// <summary>
/// An empty menu path hides this from the Add Component menu. MeshRenderer is required because
/// Update recolours it.
/// </summary>
[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour {

	public Spline spline;
	public float offSet = 0.0f;
	public float passedTime = 0.0f;
	public WrapMode wrapMode = WrapMode.Once;
	public float speed = 1.0f;
	
	void Update ()
	{
		passedTime += Time.deltaTime * speed;
		// The offset is added before wrapping, so in Loop, 1.25 becomes 0.25.
		float uValue = WrapValue( passedTime + offSet , 0.0f, 1.0f , wrapMode) ; 

		// Find an interpolated custom value.
		float customValue = spline.GetCustomValueOnSpline ( uValue ) ;

		// Move object along the spline.
		transform.position = spline.GetPositionOnSpline ( uValue );
		// Rotate the object.
		transform.rotation = spline.GetOrientationOnSpline ( uValue );
		// A custom value of 0 gives red, 1 gives blue, and 0.5 gives (0.5, 0, 0.5). Reading
		// .material gives this renderer its own material instance.
		GetComponent<Renderer>().material.color = Color.red*(1f-customValue) + Color.blue*(customValue) ;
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

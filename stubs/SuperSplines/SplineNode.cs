// Stand-in for the SuperSplines asset's SplineNode: a control point of the Spline it sits under.
using UnityEngine;

public class SplineNode : MonoBehaviour
{
	// A value carried by the node and interpolated along the spline (Spline.GetCustomValueOnSpline).
	public float customValue;

	// Where the curve passes, in world space.
	public virtual Vector3 Position { get { return transform.position; } }
}

// Stand-in for the SuperSplines node the homing shots use (name as the game spells it): a node shifted by an offset.
using UnityEngine;

public class TrakingSplineNode : SplineNode
{
	// Added to the node's world position; a field, as HomingObject writes offset.x / offset.y.
	public Vector3 offset;

	public override Vector3 Position { get { return transform.position + offset; } }
}

// Stand-in for the SuperSplines asset's SplineAutoAlign: keeps its settings; there is no ground to align
// the nodes to (the physics stand-in's rays hit nothing), so it moves nothing.
using UnityEngine;

public class SplineAutoAlign : MonoBehaviour
{
	// Height above the ground, and how far above a node the ray starts (name as the game spells it).
	public float offset;
	public float laycastOffset;
}

// Stand-in for the SuperSplines asset's SplineMesh: keeps its settings, builds no mesh (nothing is drawn).
using UnityEngine;

public class SplineMesh : MonoBehaviour
{
	// Width and height of the mesh's cross-section.
	public Vector2 xyScale = new Vector2(1f, 1f);
}

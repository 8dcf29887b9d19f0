/*
 * Each frame, including in the editor, moves the object onto the first maskGound surface hit by a
 * ray cast 50 units down from 4 units above it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PutOnGround : MonoBehaviour {

	public LayerMask maskGound;

	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		Vector3 rayPos = pos + Vector3.up * 4f;
		Vector3 dir = Vector3.down;
		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray(rayPos, dir);
		if(Physics.Raycast(ray, out hit, 50.0f, maskGound)) {
			transform.position = hit.point;
		}
	}
}

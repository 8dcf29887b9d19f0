/*
 * Each physics step, turns the object to face along the main camera's back axis, then applies the
 * extra rotate angles.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	public Vector3 rotate = Vector3.zero;

	void FixedUpdate () {
		if (Camera.main != null) {
			this.transform.LookAt (transform.position + Camera.main.transform.rotation * Vector3.back,
			                       Camera.main.transform.rotation * Vector3.up * 270f);
			this.transform.Rotate (rotate.x, rotate.y, rotate.z);
			}
    }
}

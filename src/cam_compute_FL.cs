/*
 * Each frame, also in the editor, turns the attached camera's field of view into a focal length
 * for a 17-unit frame.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class cam_compute_FL : MonoBehaviour
{
	public float fov;
	public float focalLength;
	const float DegToRad = 0.017453292f;

	void Start(){
	
	}

	void Update(){
		fov = GetComponent<Camera> ().fieldOfView;
		float frameHeight = 17;
		focalLength = frameHeight / (2* Mathf.Tan (0.5f * fov * DegToRad));
	}
}

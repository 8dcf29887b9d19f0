using UnityEngine;

public class cam_target_constrain : MonoBehaviour {

	public GameObject parentT;
	public float smoothPosition = 1f;

	
	// Use this for initialization
	void Start () {
		parentT = GameObject.FindGameObjectWithTag("Camera_Target");
	}
	
	// Update is called once per frame
	void Update () {

		//Slerp == Spherical Lerp
		transform.position = Vector3.Slerp(transform.position, parentT.transform.position, smoothPosition);
		transform.rotation = parentT.transform.rotation;

	}
}

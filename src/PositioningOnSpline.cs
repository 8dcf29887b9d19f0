/*
 * Places an object on a spline, in the editor and at runtime, at a normalized position, shifted
 * sideways by lane times the configured lane width, optionally dropped onto the ground, then
 * offset and turned. Awake first resolves the spline from its saved name, and placement runs again
 * in Start, on every inspector change and, in play with EveryFrame, each frame. An inspector
 * change also re-places every PositioningOnSplineChild underneath.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PositioningOnSpline : MonoBehaviour {

	public Spline spline;
	public string splineName;						// ゲーム開始時にマップから取得するために保存しておく

	[Range(0, 1)]
	public float position;
	[Range(-2, 2)]
	public int lane;
	public Vector3 offset;
	public Vector3 rotate;
	public bool onGround;
	public LayerMask maskGound;

	protected Configration configration;

	public enum UPDATE_MODE {
		DontUpdate,
		EveryFrame,
	}
	public UPDATE_MODE updateMode;
	
	public void CopyField(PositioningOnSpline src)
	{
		spline = src.spline;
		splineName = src.splineName;
		position = src.position;
		lane = src.lane;
		offset = src.offset;
		rotate = src.rotate;
		onGround = src.onGround;
		maskGound = src.maskGound;
		updateMode = src.updateMode;
	}

	void Awake() {
		// The name is looked up through the scene's AreaObject when one exists, otherwise as a
		// scene object name.
		if(spline==null && splineName!=null) {
			AreaObject area = FindObjectOfType(typeof(AreaObject)) as AreaObject;
			if(area!=null) {
				spline = area.GetSpline(splineName);
			}else{
				GameObject go = GameObject.Find(splineName);
				if(go!=null) {
					spline = go.GetComponent<Spline>();
				}
			}
		}
		UpdatePos();
	}

	protected virtual void Start () {
		UpdatePos();
	}
	
	protected virtual void Update () {
		if(Application.isPlaying && updateMode == UPDATE_MODE.EveryFrame) {
			UpdatePos();
		}
	}
	
	void OnValidate()
	{
		UpdatePos();
		
		PositioningOnSplineChild[] childs = GetComponentsInChildren<PositioningOnSplineChild>();
		if(childs!=null) {
			foreach(PositioningOnSplineChild child in childs) {
				child.UpdatePos();
			}
		}
	}
	
	public void UpdatePos()
	{
		if(configration == null) {
			configration = FindObjectOfType(typeof(Configration)) as Configration;
		}
		
		//-------------------------------------------------------
		//	配置
		//-------------------------------------------------------
		if(spline!=null && spline.Length>0f)
		{
			float p = Mathf.Clamp(position, 0f, 1f);
			
			Vector3 pos = spline.GetPositionOnSpline(p);
			Quaternion rot = spline.GetOrientationOnSpline(p);
			float laneWidth = 1f;
			if (configration != null) {
				laneWidth = configration.LaneWidth;
			}
			// The lane moves along the spline's local x axis, e.g. lane −2 with width 1.5 gives
			// −3.
			pos += rot * new Vector3(lane * laneWidth, 0f, 0f);
			rot *= Quaternion.Euler(rotate);
			
			if(onGround) {
				// The ray starts 4 units above and reaches 10, so ground up to 6 units below the
				// spline is found; on a miss the spline point is kept.
				Vector3 rayPos = pos + Vector3.up * 4f;
				Vector3 dir = Vector3.down;
				RaycastHit hit = new RaycastHit();
				Ray ray = new Ray(rayPos, dir);
				if(Physics.Raycast(ray, out hit, 10.0f, maskGound)) {
					pos = hit.point;
				}
			}
			
			
			// The offset is applied after the ground snap and in the final, turned frame.
			pos += rot * offset;
			
			transform.position = pos;
			transform.rotation = rot;
		}
	}
	
	public float GetCurrentPos()
	{
		// Gives the distance along the spline in the spline's length units; position is not
		// clamped here and a spline must be set.
		return this.position * this.spline.Length;
	}
}

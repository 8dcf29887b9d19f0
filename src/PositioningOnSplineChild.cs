/*
 * Places an object relative to the PositioningOnSpline found among its parents: its offset is
 * added to the parent's spline position, the lanes are summed and both extra rotations are
 * applied, then it optionally snaps to the ground and adds its own offset. It runs on Awake, Start
 * and inspector changes, each frame in play with EveryFrame, and when the parent re-places its
 * children.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PositioningOnSplineChild : MonoBehaviour {

	public float positionOffset;
	public bool positionOffsetIsMeter;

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

	public PositioningOnSpline parent;

	
	void Awake() {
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
	}
	
	public void UpdatePos()
	{
		if(configration == null) {
			configration = FindObjectOfType(typeof(Configration)) as Configration;
		}
		
		//-------------------------------------------------------
		//	配置
		//-------------------------------------------------------
		if(parent==null) {
			parent = GetComponentInParent<PositioningOnSpline>();
		}
		if(parent!=null) {
			Spline spline = parent.spline;
			if(spline!=null && spline.Length>0f)
			{
				float p = parent.position;					// ベースの位置（０～１）
				float o = positionOffset;					// オフセット
				// A meter offset becomes a fraction of the length, e.g. 5 on a 100-unit spline is
				// 0.05.
				if(positionOffsetIsMeter) o /= spline.Length;
				o = o + p;
				// A closed spline wraps, e.g. 0.98 + 0.05 becomes 0.03; an open one stops at 1.
				float t = spline.AutoClose ? (Mathf.Repeat(o, 1f)) : (Mathf.Clamp(o, 0f, 1f));
				
				Vector3 pos = spline.GetPositionOnSpline(t);
				Quaternion rot = spline.GetOrientationOnSpline(t);
				float laneWidth = 1f;
				if (configration != null) {
					laneWidth = configration.LaneWidth;
				}
				pos += rot * new Vector3((parent.lane + lane) * laneWidth, 0f, 0f);
				rot = rot * Quaternion.Euler(rotate) * Quaternion.Euler(parent.rotate);
				
				if(onGround) {
					// Unlike the parent, the ray starts at the spline point itself, so only ground
					// below that point is found.
					Vector3 rayPos = pos;
					Vector3 dir = Vector3.down;
					RaycastHit hit = new RaycastHit();
					Ray ray = new Ray(rayPos, dir);
					if(Physics.Raycast(ray, out hit, 10.0f, maskGound)) {
						pos = hit.point;
					}
				}
				
				
				pos += rot * offset;
				
				transform.position = pos;
				transform.rotation = rot;
			}
		}
	}
}

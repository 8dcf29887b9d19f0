/*
 * Collects every Spline beneath this object, inactive ones included, and pushes shared settings to
 * them: SplineMesh and MeshRenderer visibility, mesh scale and the SplineAutoAlign offsets. It
 * runs on Awake, Start and inspector changes; a context menu command adds SplineAutoAlign where it
 * is missing.
 */
using UnityEngine;

public class SplineeHelper : MonoBehaviour
{
	[Header("Show/Hide")]
	public bool showSplineMesh;
	
	[Header("Spline List (ReadOnly)")]
	public Spline[] splineList;
	
	[Header("SplineMesh Setting")]
	public Vector2 meshSclae = new Vector2(1f, 1f);
	
	[Header("SplineAutoAlign Setting")]
	public float autoAlignRaycastOffset = 2.0f;
	public float autoAlignOffset = 0.5f;
	
	void Awake() {
		UpdateMesh();
	}
	
	void Start () {
		UpdateMesh();
	}
	
	void OnValidate()
	{
		UpdateMesh();
	}
	
	void UpdateMesh() 
	{
		splineList = GetComponentsInChildren<Spline>(true);
		if(splineList!=null) {
			foreach(Spline target in splineList) {
				SplineMesh sMesh = target.GetComponent<SplineMesh>();
				if(sMesh!=null) {
					sMesh.enabled = showSplineMesh;
					sMesh.xyScale = meshSclae;
				}
				MeshRenderer mr = target.gameObject.GetComponent<MeshRenderer>();
				if(mr!=null) mr.enabled = showSplineMesh;
				SplineAutoAlign sAlign = target.gameObject.GetComponent<SplineAutoAlign>();
				if(sAlign!=null) {
					sAlign.offset = autoAlignOffset;
					sAlign.laycastOffset = autoAlignRaycastOffset;
				}
			}
		}
	}
	
	[ContextMenu("Add SplineAutoAlign component")]
	void AddAutoAlign() {
		splineList = GetComponentsInChildren<Spline>(true);
		if(splineList!=null) {
			foreach(Spline target in splineList) {
				SplineAutoAlign sAlign = target.gameObject.GetComponent<SplineAutoAlign>();
				if(sAlign==null) {
					target.gameObject.AddComponent<SplineAutoAlign>();
					sAlign = target.gameObject.GetComponent<SplineAutoAlign>();
					if(sAlign!=null) {
						sAlign.offset = autoAlignOffset;
					}
				}
			}
		}
	}
}

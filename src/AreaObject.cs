/*
 * Collects child Spline components, inactive ones included, and looks them up by exact name.
 */
using UnityEngine;
using System;

public class AreaObject : MonoBehaviour {

	private Spline[] splineList;

	// Use this for initialization
	void Awake () {
		splineList = this.GetComponentsInChildren<Spline> (true);
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Fills the list on demand if called before Awake. Returns the first name match, or null.
	/// </summary>
	public Spline GetSpline(string splineName) {
		if (this.splineList == null) {
			splineList = this.GetComponentsInChildren<Spline> (true);
		}
		if (this.splineList != null) {
			foreach (var spline in splineList) {
				if (spline.name.Equals(splineName)) {
					return spline;
				}
			}
		}
		return null;
	}

}

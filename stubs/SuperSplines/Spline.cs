// Stand-in for the SuperSplines asset's Spline: a Catmull-Rom curve through the SplineNode children,
// in world space, with the parameter 0..1 measured along the arc. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	// Closes the curve from the last node back to the first.
	[SerializeField] bool autoClose;
	public bool AutoClose { get { return autoClose; } set { autoClose = value; } }

	// Samples per segment for the arc-length table.
	const int STEPS = 16;

	// The nodes (children with a SplineNode, in child order) and the positions the table was built from.
	List<SplineNode> nodes = new List<SplineNode>();
	List<Vector3> pts = new List<Vector3>();
	bool builtClosed;
	bool built;
	int segCount;
	float length;
	float[] cum;           // arc length up to each sample
	Vector3[] samples;     // sample k lies on segment k / STEPS at (k % STEPS) / STEPS

	// Arc length of the whole curve.
	public float Length { get { Refresh(); return length; } }

	public Vector3 GetPositionOnSpline(float param)
	{
		Refresh();
		if (pts.Count == 0) return transform.position;
		if (segCount == 0) return pts[0];
		return At(param);
	}

	// Looks along the direction of travel, with the world's up.
	public Quaternion GetOrientationOnSpline(float param)
	{
		Refresh();
		if (segCount == 0) return pts.Count == 0 ? transform.rotation : nodes[0].transform.rotation;
		int seg; float u;
		Locate(param, out seg, out u);
		Vector3 d = Tangent(seg, u);
		if (Sq(d) < 1e-12f) d = P(seg + 1) - P(seg);
		if (Sq(d) < 1e-12f) return nodes[seg].transform.rotation;
		return Quaternion.LookRotation(d);
	}

	// The nodes' customValue, linear between the two nodes around the point.
	public float GetCustomValueOnSpline(float param)
	{
		Refresh();
		if (pts.Count == 0) return 0f;
		if (segCount == 0) return nodes[0].customValue;
		int seg; float u;
		Locate(param, out seg, out u);
		return Mathf.Lerp(nodes[seg].customValue, nodes[(seg + 1) % nodes.Count].customValue, u);
	}

	// The parameter of the curve point nearest to point: the nearest point of the sampled polyline,
	// then `iterations` rounds of stepping to a nearer curve point, halving the step each round.
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		Refresh();
		if (segCount == 0 || length <= 0f) return 0f;
		float t = 0f, bestD = float.MaxValue;
		for (int k = 0; k + 1 < samples.Length; k++)
		{
			Vector3 ab = samples[k + 1] - samples[k];
			float ll = Sq(ab);
			float w = ll > 0f ? Mathf.Clamp01(Dot(point - samples[k], ab) / ll) : 0f;
			float d = Sq(samples[k] + ab * w - point);
			if (d < bestD) { bestD = d; t = (cum[k] + (cum[k + 1] - cum[k]) * w) / length; }
		}
		t = Wrap(t);
		bestD = Sq(At(t) - point);
		float step = 0.5f / (STEPS * segCount);
		for (int i = 0; i < iterations; i++)
		{
			float a = Wrap(t - step), b = Wrap(t + step);
			float da = Sq(At(a) - point), db = Sq(At(b) - point);
			if (da < bestD && da <= db) { t = a; bestD = da; }
			else if (db < bestD) { t = b; bestD = db; }
			step *= 0.5f;
		}
		return t;
	}

	// Collects the nodes and rebuilds the arc-length table when a node moved, came or went.
	void Refresh()
	{
		nodes.Clear();
		Transform tr = transform;
		for (int i = 0; i < tr.childCount; i++)
		{
			SplineNode node = tr.GetChild(i).GetComponent<SplineNode>();
			if (node != null) nodes.Add(node);
		}
		bool same = built && builtClosed == autoClose && nodes.Count == pts.Count;
		for (int i = 0; i < nodes.Count; i++)
		{
			Vector3 p = nodes[i].Position;
			if (i < pts.Count)
			{
				Vector3 o = pts[i];
				if (o.x != p.x || o.y != p.y || o.z != p.z) { same = false; pts[i] = p; }
			}
			else pts.Add(p);
		}
		if (pts.Count > nodes.Count) pts.RemoveRange(nodes.Count, pts.Count - nodes.Count);
		if (same) return;

		built = true;
		builtClosed = autoClose;
		int n = pts.Count;
		segCount = n < 2 ? 0 : (autoClose ? n : n - 1);
		int count = segCount * STEPS + 1;
		cum = new float[count];
		samples = new Vector3[count];
		length = 0f;
		for (int k = 0; k < count; k++)
		{
			samples[k] = segCount == 0 ? (n == 0 ? Vector3.zero : pts[0]) : Point(System.Math.Min(k / STEPS, segCount - 1), k == count - 1 ? 1f : (k % STEPS) / (float)STEPS);
			if (k > 0) length += System.MathF.Sqrt(Sq(samples[k] - samples[k - 1]));
			cum[k] = length;
		}
	}

	// Parameter (0..1 along the arc; wrapped on a closed curve, clamped on an open one) to segment and
	// the segment's own 0..1.
	void Locate(float param, out int seg, out float u)
	{
		float d = Wrap(param) * length;
		int lo = 0, hi = cum.Length - 2;
		while (lo < hi)
		{
			int mid = (lo + hi + 1) / 2;
			if (cum[mid] <= d) lo = mid; else hi = mid - 1;
		}
		float span = cum[lo + 1] - cum[lo];
		float f = span > 0f ? Mathf.Clamp01((d - cum[lo]) / span) : 0f;
		float s = (lo + f) / STEPS;
		seg = (int)s;
		u = s - seg;
		if (seg >= segCount) { seg = segCount - 1; u = 1f; }
	}

	Vector3 At(float param)
	{
		int seg; float u;
		Locate(param, out seg, out u);
		return Point(seg, u);
	}

	float Wrap(float t)
	{
		return autoClose ? Mathf.Repeat(t, 1f) : Mathf.Clamp(t, 0f, 1f);
	}

	// Node position by index; past the ends of an open curve, a point mirrored from the end node.
	Vector3 P(int i)
	{
		int n = pts.Count;
		if (autoClose) return pts[((i % n) + n) % n];
		if (i < 0) return pts[0] * 2f - pts[1];
		if (i >= n) return pts[n - 1] * 2f - pts[n - 2];
		return pts[i];
	}

	// Uniform Catmull-Rom between nodes seg and seg+1.
	Vector3 Point(int seg, float u)
	{
		Vector3 p0 = P(seg - 1), p1 = P(seg), p2 = P(seg + 1), p3 = P(seg + 2);
		float u2 = u * u, u3 = u2 * u;
		return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * u2 + (p1 * 3f - p0 - p2 * 3f + p3) * u3) * 0.5f;
	}

	Vector3 Tangent(int seg, float u)
	{
		Vector3 p0 = P(seg - 1), p1 = P(seg), p2 = P(seg + 1), p3 = P(seg + 2);
		return ((p2 - p0) + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (2f * u) + (p1 * 3f - p0 - p2 * 3f + p3) * (3f * u * u)) * 0.5f;
	}

	static float Sq(Vector3 v)
	{
		return v.x * v.x + v.y * v.y + v.z * v.z;
	}

	static float Dot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}
}

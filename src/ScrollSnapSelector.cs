using UnityEngine;

/// <summary>
/// Vertical snap list (the partner picker). The selected row is the one nearest the view centre,
/// worked out from how far the content has been scrolled.
/// </summary>
public class ScrollSnapSelector : MonoBehaviour
{
	public RectTransform content;
	public float cellHeight = 200f;

	int vCount;

	/// <summary>
	/// Called after the rows were rebuilt: hCount columns (one here), vCount rows. Scrolls back to
	/// the first row.
	/// </summary>
	public void OnUpdateContents(int hCount, int vCount)
	{
		this.vCount = vCount;
		content.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Row at the view centre, 0..vCount-1 (0 when empty).
	/// </summary>
	public int GetVIndex()
	{
		if (vCount <= 0)
		{
			return 0;
		}
		// Content moves up as the list scrolls down, one cellHeight per row.
		int index = (int)System.Math.Round(content.localPosition.y / cellHeight);
		if (index < 0)
		{
			return 0;
		}
		return index < vCount ? index : vCount - 1;
	}
}

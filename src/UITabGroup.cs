/*
 * Manages the UITab buttons beneath it. Start numbers them in hierarchy order, and the selected
 * tab is always made non-interactable while the others stay clickable. OnSelect updates this and
 * raises onSelect with the index.
 */
using UnityEngine;
using UnityEngine.Events;

public class UITabGroup : MonoBehaviour 
{
	[System.Serializable] public class selectEvent : UnityEvent<int> { }
	public selectEvent onSelect;
	public int selected;

	private UITab[] tabs;

	protected void Start () 
	{
		tabs = GetComponentsInChildren<UITab> ();
		if (tabs != null) {
			int i = 0;
			foreach (UITab tab in tabs) {
				tab.index = i;
				// Example: three tabs with selected 1 gives tabs 0 and 2 clickable and tab 1
				// disabled.
				tab.interactable = i != selected;
				++i;
			}
		}
	}

	public void OnSelect(int index)
	{
		// Set alone changes the selection without raising onSelect, for callers that update it
		// from code.
		Set (index);
		if (onSelect != null)
			onSelect.Invoke (index);
	}

	public void Set(int index)
	{
		selected = index;
		if (tabs != null) {
			foreach (UITab tab in tabs) {
				tab.interactable = tab.index != index;
			}
		}
	}
}

// The host's builder for the menu's pre-run section (MenuGameSelect: character and boosters, then the
// partner).
using UnityEngine;

public static partial class Scenes
{
	static MenuGameSelect MenuGameSelect(Transform parent)
	{
		MenuGameSelect select = Kit.Make<MenuGameSelect>("MenuGameSelect", parent);
		return select;
	}
}

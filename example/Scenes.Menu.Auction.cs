// The host's builder for the menu's auction section (MenuAuction and its four pages).
using UnityEngine;

public static partial class Scenes
{
	static MenuAuction MenuAuction(Transform parent)
	{
		MenuAuction auction = Kit.Make<MenuAuction>("MenuAuction", parent);
		Tabs(auction.tabGroup, 4);
		// The tab strip reports the pressed tab to the section.
		auction.tabGroup.onSelect = new UITabGroup.selectEvent();
		auction.tabGroup.onSelect.AddListener(auction.OnTab);
		return auction;
	}
}

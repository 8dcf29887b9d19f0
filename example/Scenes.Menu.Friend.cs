// The host's builder for the menu's friend section (MenuFriend and its four tabs).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static MenuFriend MenuFriend(Transform parent)
	{
		MenuFriend friend = Kit.Make<MenuFriend>("MenuFriend", parent);
		UITab[] tabs = Tabs(friend.tabGroup, 4);
		// A tab's press turns the page (the tab group's select event calls OnTab with the tab's index).
		friend.tabGroup.onSelect = new UITabGroup.selectEvent();
		friend.tabGroup.onSelect.AddListener(friend.OnTab);
		// The request and mail badges sit on their tabs (seen while their page is hidden) and show
		// their count in a text of their own.
		friend.menuFriendApproval.budgeApproval.transform.SetParent(tabs[1].transform, false);
		friend.menuFriendMail.budgeMail.transform.SetParent(tabs[3].transform, false);
		foreach (GameObject badge in new[] { friend.budgeFriend, friend.menuFriendApproval.budgeApproval, friend.menuFriendMail.budgeMail })
			Kit.Make<Text>("count", badge.transform);
		return friend;
	}
}

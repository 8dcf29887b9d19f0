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
		// The composer's inputs show what is typed in the texts it reads: the title's, and the body's
		// (an input the script holds no field for).
		FriendMailCreate create = Kit.Prefab<FriendMailCreate>();
		if (create.inputTitle.textComponent == null) {
			Kit.Input(create.inputTitle, create.textMailTitle);
			Kit.Input(Kit.Make<InputField>("inputBody", create.transform), create.textMailBody);
		}
		return friend;
	}
}

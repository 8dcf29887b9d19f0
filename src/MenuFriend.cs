/*
 * Friend menu with four tabbed pages: list (0), approval (1), search (2) and mail (3). On show, it
 * redraws the last page from cached data and asks the client for fresh friend info. On success
 * every page is told to refresh, which also updates the badge counts on the approval and mail
 * pages. The current page is remembered between hide and show.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;

public class MenuFriend : MonoBehaviour
{
	public MenuFriendList		menuFriendList;
	public MenuFriendApproval	menuFriendApproval;
	public MenuFriendSearch	    menuFriendSearch;
	public MenuFriendMail	    menuFriendMail;

	public GameObject			budgeFriend;
	public UITabGroup			tabGroup;

	/// <summary>
	/// Kept across Show calls so reopening returns to the last tab, and starts at 0.
	/// </summary>
	private int currentPage;
	private readonly string FRIEND_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/friend.html";
	// Use this for initialization
	void Start ()
	{
		budgeFriend.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Show(bool b)
	{
		if (b) {
			// Drawn from cached data first, so the page is filled while the request runs.
			UpdatePage (currentPage);

			if (Client.Instance != null && Client.Instance.GetFriendInfo (OnResultGetFriendInfo)) {
				// If the request could not be sent, because there is no client or the call
				// returned false, the menu falls back to the first page.
				Indicator.Show (false);
			} else {
				UpdatePage (0);
			}
			FirstDescription ();
		}

		this.gameObject.SetActive (b);
	}

	private void FirstDescription() {
		if (!GameData.Instance.isFirst [(int)GameData.FirstDescription.description_Friend]) {
			WebViewController webview = FindObjectOfType<WebViewController> ();
			if (webview != null)
				webview.Show ("フレンド", FRIEND_DESCRIPTION_URL);
			GameData.Instance.isFirst [(int)GameData.FirstDescription.description_Friend] = true;
			GameData.Instance.SaveDescription ((int)GameData.FirstDescription.description_Friend);

		}
	}

	/// <summary>
	/// Each page redraws its list only if it is active, but the approval and mail badges update
	/// either way.
	/// </summary>
	private void OnResultGetFriendInfo(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide ();

		if (result == Client.RESULTTYPE.SUCCESS) {
			menuFriendList.OnUpdateFriendInfo ();
			menuFriendApproval.OnUpdateFriendInfo ();
			menuFriendSearch.OnUpdateFriendInfo ();
			menuFriendMail.OnUpdateFriendInfo ();

		} else {
			MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
		}
	}

	/// <summary>
	/// Also resets tabGroup so the highlighted tab always matches the visible page.
	/// </summary>
	public void UpdatePage(int next) {
		currentPage = next;
		tabGroup.Set(currentPage);
		menuFriendList.Show      (currentPage == 0);
		menuFriendApproval.Show  (currentPage == 1);
		menuFriendSearch.Show    (currentPage == 2);
		menuFriendMail.Show      (currentPage == 3);
	}
	public void OnTab(int idx)
	{
		AudioManager.Instance.PlayButtonSE();
		UpdatePage(idx);
	}

	public void OnBack()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuSceneController.Instance.SetScene(MenuSceneController.SCENE.HOME);
	}
}

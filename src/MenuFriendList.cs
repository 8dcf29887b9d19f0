/*
 * Friend list page that builds one row per friend from user info, reusing rows from earlier draws.
 * From a row's friend it can open a mail-writing popup or a popup for ending the friendship. The
 * list is redrawn when that second popup calls back.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;

public class MenuFriendList : MonoBehaviour
{
	public FriendListItem			prefabFriendListItem;
	public FriendMailCreate			prefabFriendMailCreate;
	public FriendRelease			prefabFriendRelease;
	public UnityEngine.UI.ScrollRect scrollRect;

	public UnityEngine.UI.Text		textCount;
	public UnityEngine.UI.Text 		textEmpty;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void Show(bool b)
	{
		if (b) {
			UpdateList ();
			scrollRect.verticalNormalizedPosition = 1;
			scrollRect.StopMovement();
		}

		this.gameObject.SetActive (b);
	}

	public void OnUpdateFriendInfo()
	{
		if (this.gameObject.activeSelf) {
			UpdateList ();
		}
	}

	/// <summary>
	/// Uses the same reuse-then-destroy scheme as the other friend pages. For example, with 0
	/// friends and 4 existing rows, all 4 are destroyed and the empty label is shown.
	/// </summary>
	public void UpdateList()
	{
		int idx = 0;

		var content = scrollRect.content.gameObject;
		int cnt = content.transform.childCount;

		useFriendList list = GameData.Instance._userInfo.useFriendList;
		if (list != null) {
			foreach (useFriend friend in list) {

				GameObject go;
				if (idx < cnt) {
					go = content.transform.GetChild (idx).gameObject;
				} else {
					go = zenlara.Utility.Instantiate (prefabFriendListItem.gameObject, content);
				}
				if (go != null) {
					FriendListItem item = go.GetComponent<FriendListItem> ();
					if (item != null) {
						item.SetData (friend);
					}
					idx++;
				}
			}
		}

		for (int n = idx; n < cnt; n++) {
			Destroy (content.transform.GetChild (n).gameObject);
		}

		textCount.text = GameData.Instance._userData.friendCnt.ToString () + "/" + GameData.Instance._userData.maxFriendCnt.ToString();
		// idx counts only the filled rows, so the empty label shows whenever the list is null or
		// empty.
		textEmpty.gameObject.SetActive (idx == 0);
	}

	public void OnCreateMail(useFriend friend)
	{
		// Both popups are added under MenuPopup's own object, not under this page.
		var go = MenuPopup.Instance.AddChild (MenuPopup.Instance.gameObject, prefabFriendMailCreate.gameObject);
		if (go != null) {
			FriendMailCreate create = go.GetComponent<FriendMailCreate> ();
			if (create != null) {
				create.SetData (friend.friendUserId, string.Empty);
			}
		}
	}

	public void OnBreakFriend(useFriend friend)
	{
		var go = MenuPopup.Instance.AddChild (MenuPopup.Instance.gameObject, prefabFriendRelease.gameObject);
		if (go != null) {
			FriendRelease release = go.GetComponent<FriendRelease> ();
			if (release != null) {
				// The callback's int result is ignored, and the list is redrawn whatever happened.
				release.SetData (friend, (int ret) => {
					UpdateList();
				});
			}
		}
	}

}

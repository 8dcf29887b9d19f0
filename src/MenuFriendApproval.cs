/*
 * Approval page listing incoming friend applications from user info, one row per application. A
 * badge shows how many applications are pending. OnReply sends an accept or reject to the server,
 * and when the answer arrives the badge and list are rebuilt whether or not it succeeded.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;

public class MenuFriendApproval : MonoBehaviour
{
	public FriendApprovalListItem	prefabFriendApprovalListItem;
	public UnityEngine.UI.ScrollRect scrollRect;

	public UnityEngine.UI.Text		textCount;
	public UnityEngine.UI.Text		textEmpty;

	public GameObject budgeApproval;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Scrolls to the top (normalized position 1) and stops any momentum, so reopening starts at
	/// the first row.
	/// </summary>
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
		UpdateBudge ();
		if (this.gameObject.activeSelf) {
			UpdateList ();
		}
	}

	private void UpdateBudge()
	{
		int cnt = 0;

		// The badge is hidden when the list is null or empty, and otherwise its first Text child
		// shows the count.
		useFriendApplicationList list = GameData.Instance._userInfo.useFriendApplicationList;
		if (list != null) {
			cnt = list.Count;
		}
		budgeApproval.SetActive (cnt > 0);
		if (cnt > 0) {
			budgeApproval.GetComponentInChildren<UnityEngine.UI.Text> ().text = cnt.ToString ();
		}
	}


	/// <summary>
	/// Existing rows are reused in order, new ones are instantiated only when the list outgrows
	/// them, and leftovers are destroyed. For example, with 5 existing rows and 3 applications,
	/// rows 0 to 2 are reused and rows 3 and 4 are destroyed. Unity defers Destroy to the end of
	/// the frame, so GetChild indices stay valid during the loop.
	/// </summary>
	private void UpdateList()
	{
		int idx = 0;

		var content = scrollRect.content.gameObject;
		int cnt = content.transform.childCount;

		useFriendApplicationList list = GameData.Instance._userInfo.useFriendApplicationList;
		if (list != null) {
			foreach (useFriendApplication apprication in list) {

				GameObject go;
				if (idx < cnt) {
					go = content.transform.GetChild (idx).gameObject;
				} else {
					go = zenlara.Utility.Instantiate (prefabFriendApprovalListItem.gameObject, content);
				}
				if (go != null) {
					FriendApprovalListItem item = go.GetComponent<FriendApprovalListItem> ();
					if (item != null) {
						item.SetData (apprication);
					}

					idx++;
				}
			}
		}

		for (int n = idx; n < cnt; n++) {
			Destroy (content.transform.GetChild (n).gameObject);
		}

		// Shows the friend count against the maximum, not the number of applications.
		textCount.text = GameData.Instance._userData.friendCnt.ToString () + "/" + GameData.Instance._userData.maxFriendCnt.ToString();
		textEmpty.gameObject.SetActive (idx == 0);
	}


	public void OnReply(useFriendApplication application, bool isAccept)
	{
		if (Client.Instance != null && Client.Instance.ReplyFriend (application.applyUserId, isAccept, OnResultReplyFriend)) {
			Indicator.Show ();
		}
	}

	private void OnResultReplyFriend(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide ();

		// Refreshed before the result check, so the view resyncs with cached data even after an
		// error.
		UpdateBudge ();
		UpdateList ();

		if (result == Client.RESULTTYPE.SUCCESS) {
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
		}
	}
}

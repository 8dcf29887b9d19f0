/*
 * Mail page with one row per mailbox entry, each paired with its sender looked up in the friend
 * list, and a badge counting unread mail. Opening a mail sends a read operation, refreshes the
 * page, and shows a popup with the body the server returns. Deleting asks for confirmation first,
 * then sends a delete operation and refreshes whatever the outcome.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;

public class MenuFriendMail : MonoBehaviour
{
	public FriendMailListItem prefabFriendMailListItem;
	public UnityEngine.UI.ScrollRect		scrollRect;
	public UnityEngine.UI.Text  textCount;
	public UnityEngine.UI.Text 		textEmpty;
	public FriendMailConf		prefabFriendMailConf;

	public GameObject			budgeMail;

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
		UpdateBudge ();
		if (this.gameObject.activeSelf) {
			UpdateList ();
		}
	}

	/// <summary>
	/// Counts entries whose isRead is false. For example, 5 mails with 2 unread show a badge of 2.
	/// </summary>
	private void UpdateBudge()
	{
		int cnt = 0;

		useFriendMailBoxList list = GameData.Instance._userInfo.useFriendMailBoxList;
		if (list != null) {
			foreach (useFriendMailBox mailbox in list) {
				if (!mailbox.isRead) {
					cnt++;
				}
			}
		}
		budgeMail.SetActive (cnt > 0);
		if (cnt > 0) {
			budgeMail.GetComponentInChildren<UnityEngine.UI.Text> ().text = cnt.ToString ();
		}
	}

	private void UpdateList()
	{
		int idx = 0;

		var content = scrollRect.content.gameObject;
		int cnt = content.transform.childCount;

		useFriendList friendlist = GameData.Instance._userInfo.useFriendList;
		useFriendMailBoxList mailboxlist = GameData.Instance._userInfo.useFriendMailBoxList;
		// Both lists are required, so if the friend list is null no rows are drawn even when mail
		// exists.
		if (mailboxlist != null && friendlist != null) {
			foreach (useFriendMailBox mail in mailboxlist) {

				GameObject go;
				if (idx < cnt) {
					go = content.transform.GetChild (idx).gameObject;
				} else {
					go = zenlara.Utility.Instantiate (prefabFriendMailListItem.gameObject, content);
				}
				if (go != null) {
					FriendMailListItem item = go.GetComponent<FriendMailListItem> ();
					if (item != null) {
						// The sender is looked up at draw time, not stored with the mail.
						useFriend friend = friendlist.FindById (mail.sendUserId);
						item.SetData (friend, mail);
					}
					idx++;
				}
			}
		}

		// Leftover rows are destroyed from the back. For example, 4 rows and 1 mail destroy
		// children 3, 2 and 1.
		for (int n = cnt -1; n >= idx; n--) {
			Destroy (content.transform.GetChild (n).gameObject);
		}

		textCount.text = GameData.Instance._userData.friendCnt.ToString () + "/" + GameData.Instance._userData.maxFriendCnt.ToString();
		textEmpty.gameObject.SetActive (idx == 0);
	}

	public void OnShowMail(useFriendMailBox mail)
	{
		// The indicator is shown only when the request is accepted. The callback hides it and
		// redraws the list and badge before looking at the result.
		if (Client.Instance != null && Client.Instance.OperateFriendMail (operateFriendMail.OPERATETYPE.READ, mail.mailSeq, (Client.RESULTTYPE result, Protocol protocol) => {
			Indicator.Hide ();

			// メール一覧を更新する
			UpdateList ();
			UpdateBudge ();

			if (result == Client.RESULTTYPE.SUCCESS) {
				operateFriendMail ope = (operateFriendMail)protocol;
				// The popup opens only for a successful read reply that carries a body, and the
				// cast assumes the reply is an operateFriendMail.
				if (ope.operateType == operateFriendMail.OPERATETYPE.READ && ope.body != null) {

					// 詳細を見る
					FriendMailConf conf = MenuPopup.Instance.AddChild<FriendMailConf>(null, prefabFriendMailConf);
					if (conf != null) {
						conf.SetData(mail, ope.body);
					}

				}
			} else {
				MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
			}
		})) {
			Indicator.Show ();
		}
	}

	public void OnDeleteMail(useFriendMailBox mail)
	{
		MenuPopup.Instance.ShowDialogOKCancel ("メール削除", "このメールを削除します。\nよろしいですか？", 
			(bool ret) => {
				// The request is sent only when the dialog returns true.
				if (ret && Client.Instance != null && Client.Instance.OperateFriendMail(operateFriendMail.OPERATETYPE.DELETE, mail.mailSeq, delegate(Client.RESULTTYPE result, Protocol protocol) {
					Indicator.Hide();
					if (result == Client.RESULTTYPE.SUCCESS) {
					} else {
						MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
					}

					// メール一覧を更新する
					{
						// Runs after both success and error, so the list reflects cached data
						// either way.
						UpdateBudge();
						UpdateList();
					}
				})) {
					Indicator.Show ();
				}
			}, true);
	}
}

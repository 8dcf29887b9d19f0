/*
 * Mail composition popup. Update checks the title and body text every frame to enable the send
 * button and refresh the length counters. OnSend posts the mail through Client and shows the
 * indicator until OnResultSendFriendMail closes the popup and reports success or an API error.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using zenlara.protocol;

public class FriendMailCreate : MonoBehaviour
{
    [FormerlySerializedAs("inputTitle")] public InputField inputTitle;
    [FormerlySerializedAs("textCountTitle")] public Text textCountTitle;
    [FormerlySerializedAs("textCountBody")] public Text textCountBody;
    [FormerlySerializedAs("textMailTitle")] public Text textMailTitle;
    [FormerlySerializedAs("textMailBody")] public Text textMailBody;
    [FormerlySerializedAs("buttonSend")] public Button buttonSend;

    private string targetUserId;
	private string mailTitle;
	private string mailBody;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// CheckCorrect must run first because it copies the current texts into mailTitle and
		// mailBody, which the counters below read.
		buttonSend.interactable = CheckCorrect ();
        textCountTitle.text = mailTitle.Length + " / " + 15;
        textCountBody.text = mailBody.Length + " / " + 100;
	}

	/// <summary>
	/// Accepts a title of 1 to 15 characters and a body of 1 to 100; for example, a 16-character
	/// title returns false and disables sending.
	/// </summary>
	bool CheckCorrect()
	{
		mailTitle = textMailTitle.text;
		mailBody = textMailBody.text;
        if (mailTitle.Length < 1)
        {
            return false;
        }
        if (mailTitle.Length > 15)
		{
			return false;
		}
		if (mailBody.Length  < 1)
		{
			return false;
		}
		if (mailBody.Length  > 100 )
		{
			return false;
		}
		return true;
	}

	public void Close()
	{
		MenuPopup.Instance.Close (gameObject);
	}

	public void SetData( string targetUserId, string title )
	{
		this.targetUserId = targetUserId;

		// Clears both displayed texts, then puts the given title into the input field.
		textMailTitle.text = string.Empty;
		textMailBody.text = string.Empty;
		inputTitle.text = title;
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE ();
		Close ();
	}

	public void OnSend()
	{
		if (CheckCorrect ()) {
			AudioManager.Instance.PlayButtonSE ();

			mailTitle = textMailTitle.text;
			mailBody = textMailBody.text;

			if (Client.Instance != null) {
                bool started = Client.Instance.SendFriendMail(targetUserId, mailTitle, mailBody, OnResultSendFriendMail);
				if (started) {
					Indicator.Show (false);
				}
			}
		}
	}

	private void OnResultSendFriendMail(Client.RESULTTYPE result, Protocol protocol )
	{
		// The popup closes on both success and failure.
		Indicator.Hide();
		Close ();

		if (result == Client.RESULTTYPE.SUCCESS) {
			MenuPopup.Instance.ShowDialogOK("メール送信", "メールを送信しました");
			return;
		}

		MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
	}
}

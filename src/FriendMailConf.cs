/*
 * Popup that shows a received friend mail: SetData fills the title and body and makes it visible,
 * and Reply closes this popup before opening a FriendMailCreate popup addressed back to the
 * sender.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FriendMailConf : MonoBehaviour
{
    [FormerlySerializedAs("prefabFriendMailCreate")] public FriendMailCreate prefabFriendMailCreate;
    [FormerlySerializedAs("textMailTitle")] public Text textMailTitle;
    [FormerlySerializedAs("textMailBody")] public Text textMailBody;
  
    private useFriendMailBox mail;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The body comes in as its own argument rather than from the mail object, and the mail is kept
	/// for OnReply.
	/// </summary>
	public void SetData( useFriendMailBox mail, string body )
	{
		this.mail = mail;

        this.textMailTitle.text = mail.title;
        this.textMailBody.text = body;

        gameObject.SetActive (true);

    }

   	void Close()
	{
		MenuPopup.Instance.Close (gameObject);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE ();
		Close ();
	}

	public void OnReply()
	{
		AudioManager.Instance.PlayButtonSE ();
		Close ();

		// 返信（メール作成）を開く
		GameObject goCreate = MenuPopup.Instance.AddChild( MenuPopup.Instance.gameObject, prefabFriendMailCreate.gameObject );
	    if (goCreate != null)
	    {
	        FriendMailCreate create = goCreate.GetComponent<FriendMailCreate>();
	        if (create != null)
	        {
	            // The reply reuses the received title and targets the mail's sender id.
	            create.SetData( mail.sendUserId, mail.title );
	        }
	    }
	}
}

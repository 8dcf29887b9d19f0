/*
 * Shows one received friend mail as a row with sender name, title, received time, sender icon and
 * an unread marker, and forwards open and delete taps to the parent MenuFriendMail.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using zenlara;

public class FriendMailListItem : MonoBehaviour {

    [FormerlySerializedAs("textName")] public Text textName;
    [FormerlySerializedAs("textTitle")] public Text textTitle;
    [FormerlySerializedAs("textDate")] public Text textDate;
	[FormerlySerializedAs("iconCharactor")] public Image iconCharactor;
    [FormerlySerializedAs("iconNew")] public Image iconNew;

    private useFriend friend;
	private useFriendMailBox mail;
        
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetData( useFriend friend, useFriendMailBox mail)
	{
		this.friend = friend;
		this.mail = mail;
	    // Texts and the icon are filled only when a friend is given, but the title and date still
	    // come from the mail object.
	    if (friend != null)
	    {
	        this.textName.text = friend.playerName;
	        this.textTitle.text = mail.title;
	        this.textDate.text = Utility.ServerTimeToString(mail.receiveDt);
	        AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.CHARACTOR, friend.characterId, this.iconCharactor);
	    }

	    if (mail != null)
	    {
	        // The new marker is visible only while the mail is unread.
	        this.iconNew.gameObject.SetActive(!mail.isRead);
	    }
	}

	public void OnOpenMail()
	{
		AudioManager.Instance.PlayButtonSE ();
        GetComponentInParent<MenuFriendMail>().OnShowMail(this.mail);
	}

	public void OnDeleteMail()
	{
		AudioManager.Instance.PlayButtonSE ();
		GetComponentInParent<MenuFriendMail>().OnDeleteMail(mail);
	}
}

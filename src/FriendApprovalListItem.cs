/*
 * Shows one pending friend application as a list row and forwards the player's accept or reject
 * choice to the nearest parent MenuFriendApproval, passing back the application object that
 * SetData stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendApprovalListItem : MonoBehaviour {

	public Text textRank;
	public Text textName;
	public Text textDate;
	public Image iconCharactor;

	/// <summary>
	/// Kept from SetData so the reply buttons can say which application they answer.
	/// </summary>
	private useFriendApplication application;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(useFriendApplication application)
	{
		this.application = application;
		if (application != null) {
			textRank.text = "Rank " + application.rank;
			textName.text = application.playerName;
			textDate.text = application.lastLoginMsg;
			AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.CHARACTOR, application.characterId, iconCharactor);
		}
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE ();
		gameObject.GetComponentInParent<MenuFriendApproval> ().OnReply (application, true);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayButtonSE ();
		gameObject.GetComponentInParent<MenuFriendApproval> ().OnReply (application, false);
	}

}

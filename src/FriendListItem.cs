/*
 * Displays one friend's rank, name, last-login text and character icon, and hands mail and
 * unfriend requests for that friend to the parent MenuFriendList.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendListItem : MonoBehaviour {

	public Text textRank;
	public Text textName;
	public Text textDate;
	public Image iconCharactor;

	private useFriend friend;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(useFriend friend)
	{
		this.friend = friend;
		// A null friend is still stored, but the row's texts and icon are left as they were.
		if (friend != null) {
			textRank.text = "Rank " + friend.rank;
			textName.text = friend.playerName;
			textDate.text = friend.lastLoginMsg;
			AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.CHARACTOR, friend.characterId, iconCharactor);
		}
	}

	public void OnCreateMail()
	{
		GetComponentInParent<MenuFriendList>().OnCreateMail(friend);
	}

	public void OnBreakFriend()
	{
		GetComponentInParent<MenuFriendList>().OnBreakFriend(friend);
	}

}

/*
 * Fills one partner row for stage selection. It shows the partner's name, the character's name,
 * level and icon, and a friend badge when the partner's user id is in the player's friend list.
 */
using zenlara.protocol;
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class SelectFriendItem : MonoBehaviour
{
	public Image iconCharactor;
	public Image iconFriend;
	public Text	textFriendName;
	public Text	textCharactorName;
	public Text	textCharactorLevel;

	/// <summary>
	/// Stored so the row keeps the partner it was last given through SetData.
	/// </summary>
	private stagePartner	partner;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetData(stagePartner partner){
		this.partner = partner;

		//友達登録されてる？
		bool	isFriend = false;
		useFriendList	useFriendList = GameData.Instance._userInfo.useFriendList;
		if(useFriendList != null){
			// The badge is only shown on a match in useFriendList. A missing list counts as not a
			// friend.
			isFriend = useFriendList.FindById( partner.partnerUserId ) != null ? true : false;
		}

		//キャラクター名
		string	charactorName = "<N/A>";
		// If the character id has no master entry, the placeholder name stays and the icon is
		// still requested by that id.
		mstCharacter charactor = MasterData.Instance.mstCharacterList.FindById(partner.characterId);
		if(charactor != null){
			charactorName = charactor.characterName;
		}

		//アイコン
		AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.CHARACTOR,partner.characterId,iconCharactor);

		//表示を更新
		iconFriend.gameObject.SetActive(isFriend);
		textFriendName.text = partner.playerName;
		textCharactorName.text = charactorName;
		// For example, a characterLevel of 12 shows "Lv.12".
		textCharactorLevel.text = "Lv."+partner.characterLevel;
	}
}

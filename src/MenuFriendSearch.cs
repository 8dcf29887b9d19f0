/*
 * Search page where the player enters a 9-character user ID, searches the server, sees a result
 * card and can send a friend application. Update runs every frame, copies the input into
 * targetUserId and enables the search button only at exactly 9 characters. OnEditEnd zero-pads
 * numeric input to nine digits. The server reply is kept in searchResult and drawn by
 * UpdateContents. After a successful application the status is set locally to wait and redrawn,
 * which swaps the apply button for status text.
 */
using UnityEngine;
using System;

using zenlara;
using zenlara.protocol;

public class MenuFriendSearch : MonoBehaviour
{
	public FriendSearchListItem     prefabSearchListItem;

	public UnityEngine.UI.Text		textMyUserId;
	public UnityEngine.UI.InputField  inputSearchId;
	public UnityEngine.UI.Text		textCount;

	public UnityEngine.UI.Text		textResult;

	public GameObject				itemResult;
	public UnityEngine.UI.Text		textRank;
	public UnityEngine.UI.Text		textName;
	public UnityEngine.UI.Text		textDate;
	public UnityEngine.UI.Text		textStatus;
	public UnityEngine.UI.Image		iconCharactor;

	public UnityEngine.UI.Button	buttonSearch;		// 検索ボタン
	public UnityEngine.UI.Button	buttonApplication;	// 申請ボタン

	/// <summary>
	/// Overwritten every frame from the input field by Update, so a value set elsewhere lasts only
	/// until the next frame.
	/// </summary>
	private string targetUserId;
	/// <summary>
	/// Null until a search reply arrives, then holds the last reply drawn by UpdateContents.
	/// </summary>
	private searchFriend searchResult;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		targetUserId = inputSearchId.text;
		buttonSearch.interactable = (targetUserId.Length == 9);
	}

	public void Show(bool b)
	{
		if (b) {
			// Clearing the result makes reopening show the message area instead of the old card.
			this.targetUserId = string.Empty;
			this.searchResult = null;
			this.textResult.text = string.Empty;

			UpdateContents ();
		}
		this.gameObject.SetActive (b);
	}

	public void OnEditChange()
	{
	}

	public void OnEditEnd()
	{
		string userid = inputSearchId.text;
		int no;
		if (userid.Length > 0) {
			// Parsing the ID as a number and reformatting with D9 pads it with zeros, for example
			// "123" becomes "000000123", and empty input becomes "000000000". Input that is no
			// number is left as typed.
			if (!int.TryParse (userid, out no)) {
				return;
			}
		} else {
			no = 0;
		}
		// The padded text is written back to the field. A 10-digit number such as 1234567890 stays
		// 10 characters, and "-5" becomes "-000000005", so the search button stays disabled for
		// both.
		inputSearchId.text = this.targetUserId = no.ToString ("D9");
	}

	public void OnUpdateFriendInfo()
	{
	}

	public void UpdateContents()
	{
		if (searchResult != null && searchResult.searchResult != null) {

			AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.CHARACTOR, searchResult.searchResult.characterId, iconCharactor);

			textRank.text = "Rank " + searchResult.searchResult.rank;
			textName.text = searchResult.searchResult.playerName;
			textDate.text = searchResult.searchResult.lastLoginMsg;

			string friendUserId            = searchResult.searchResult.friendUserId;
			int statusFriendApplication = searchResult.searchResult.status;

			bool isEnableApplication = false;
			// Status values outside these three leave the status text unchanged and the
			// application disabled.
			switch (statusFriendApplication) {
			case (int) useFriendApplication.STATUS.none:
				textStatus.text = "フレンド未登録です";
				isEnableApplication = true;
				break;

			case (int)useFriendApplication.STATUS.wait:
				textStatus.text = "フレンド申請済みです";
				break;

			case (int)useFriendApplication.STATUS.already:
				textStatus.text = "フレンド登録済みです";
				break;
			}

			// Your own ID overrides any status, so the apply button never appears for yourself.
			if (GameData.Instance.userId.Equals (friendUserId)) {
				textStatus.text = "あなた自身です";
				isEnableApplication = false;
			}

			// Status text and apply button are mutually exclusive.
			textStatus.gameObject.SetActive (!isEnableApplication);
			buttonApplication.gameObject.SetActive (isEnableApplication);

			// 詳細を更新する
			itemResult.SetActive(true);
			textResult.gameObject.SetActive(false);
		} else {
			itemResult.SetActive(false);
			textResult.gameObject.SetActive(true);

		}
		// Your own ID and the friend count are refreshed in both branches.
		textMyUserId.text = GameData.Instance.userId;
		textCount.text = GameData.Instance._userData.friendCnt.ToString () + "/" + GameData.Instance._userData.maxFriendCnt.ToString ();

	}

	public void OnSearch()
	{
		targetUserId = inputSearchId.text;
		// Uses the same 9-character rule as the button.
		if (targetUserId.Length == 9) {
			// 検索処理
			searchResult = null;
			textResult.text = "検索中…";

			if (Client.Instance != null && Client.Instance.SearchFriend (targetUserId, OnResultSearchFriend)) {
				Indicator.Show ();
			}

		}
	}

	private void OnResultSearchFriend(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide ();

		if (result == Client.RESULTTYPE.SUCCESS) {
			// If the reply has another name, searchResult stays null, UpdateContents hides the
			// card, and the in-progress message remains.
			if (protocol.name.Equals ("searchFriend")) {
				searchResult = (searchFriend)protocol;

				// This message is visible only if the inner result is also null, because
				// UpdateContents shows the card instead whenever it is set.
				if (searchResult.isSuccessSearch == false) {
					this.textResult.text = "フレンドが見つかりませんでした。\nIDを確認してください";
				}
			}

			// 検索結果を更新する
			UpdateContents();
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
		}
	}

	public void OnApplicate()
	{
		if (searchResult != null && searchResult.searchResult != null) {
			// The wait status is sent as its integer in string form.
			if (Client.Instance != null && Client.Instance.ApplyFriend (searchResult.searchResult.friendUserId, ((int)useFriendApplication.STATUS.wait).ToString (), OnResultApplyFriend)) {
				Indicator.Show ();
			}

		}
	}

	private void OnResultApplyFriend(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide ();

		if (result == Client.RESULTTYPE.SUCCESS) {
			// Updating the cached status locally redraws the card without another search.
			this.searchResult.searchResult.status = ((int)useFriendApplication.STATUS.wait);
			UpdateContents ();
		} else {
			MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
		}

	}

}

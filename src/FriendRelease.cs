/*
 * Confirmation popup for removing a friend. OnOk sends the break request through Client. The
 * result callback then either closes the popup and reports OK through the stored onFinish
 * delegate, or shows an API error dialog and leaves the popup open.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara.protocol;

public class FriendRelease : MonoBehaviour {

    public Text textDescription;

    /// <summary>
    /// Filled by string.Format, with the friend's player name at {0}.
    /// </summary>
    private static string FTM_DESC_JP = "{0}さんと\nフレンドを解除しますが\nよろしいですか？";

	private useFriend friend;
	private MenuPopup.OnFinishDelegate onFinish;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData( useFriend friend, MenuPopup.OnFinishDelegate onFinish )
	{
		this.friend = friend;
		this.onFinish = onFinish;
		this.textDescription.text = string.Format(FTM_DESC_JP, friend.playerName);
    }

	void Close()
	{
		MenuPopup.Instance.Close (gameObject);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE ();
		Close ();
	}

	public void OnOk()
	{
		AudioManager.Instance.PlayButtonSE ();

		if (Client.Instance != null) 
		{
			bool started = Client.Instance.BreakFriend(friend.friendUserId, OnResultBreakFriend );
			if (started) {
				// Shown only when Client reports that the request started; the result callback
				// hides it again.
				Indicator.Show (false);
			}
		}
	}

	private void OnResultBreakFriend(Client.RESULTTYPE result, Protocol protocol )
	{
		Indicator.Hide ();

		if (result == Client.RESULTTYPE.SUCCESS) {
			Close ();
			if (onFinish != null) {
				onFinish ((int)MenuPopup.RESULT.OK);
			}
			return;
		}

		MenuPopup.Instance.ShowAPIErrorDialog (result, protocol);
	}
}

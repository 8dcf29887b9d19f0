/*
 * Rank-up popup showing rank, max action point and max friend count before and after, taken from
 * EndRunGameResponse. SetData fills the texts, plays a jingle and shows the popup, and OnOK
 * destroys it and then reports 0 to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameRankup : MonoBehaviour {

	public Text textBeforeRank;
	public Text textBeforeAP;
	public Text textBeforeFriend;
	public Text textAfterRank;
	public Text textAfterAP;
	public Text textAfterFriend;

	private MenuPopup.OnFinishDelegate onFinish;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}


	public void OnOK() {
		AudioManager.Instance.PlayButtonSE();
		// Destroy takes effect at the end of the frame, so the callback below still runs while
		// this object exists.
		GameObject.Destroy(this.gameObject);
		if (onFinish != null){
			onFinish(0);
		}
	}


	public void SetData(EndRunGameResponse endRunGameResponse, MenuPopup.OnFinishDelegate onFinish) {
		this.onFinish = onFinish;

		// A null response leaves the texts unchanged, but the jingle still plays and the popup
		// still appears.
		if ( endRunGameResponse != null ){
			textBeforeRank.text = endRunGameResponse.beforeRank.ToString();
			textBeforeAP.text = endRunGameResponse.beforeMaxActionPoint.ToString();
			textBeforeFriend.text = endRunGameResponse.beforeMaxFriendCnt.ToString();
			textAfterRank.text = endRunGameResponse.afterRank.ToString();
			textAfterAP.text = endRunGameResponse.afterMaxActionPoint.ToString();
			textAfterFriend.text = endRunGameResponse.afterMaxFriendCnt.ToString();
		}

		//ジングルを鳴らす
		AudioManager.Instance.PlayJingle("rq_jin_01", 1.0f );

		gameObject.SetActive(true);
	}
}

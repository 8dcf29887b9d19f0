/*
 * Result panel listing the final score and the time, attack, trick, combo, touch and item bonuses
 * from EndRunGameResponse, each with group separators; OK plays a sound and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameScore : MonoBehaviour {

	public Text textScore;
	public Text textTimeBonus;
	public Text textAttackBonus;
	public Text textTrickBonus;
	public Text textComboBonus;
	public Text textTouchBonus;
	public Text textItemBonus;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetData(EndRunGameResponse endRunGameResponse) {
		if ( endRunGameResponse != null ){
			// "#,0" groups digits with the current culture's separator, e.g. 12345 becomes 12,345;
			// a null response leaves the texts as they were.
			textScore.text = endRunGameResponse.score.ToString("#,0");
			textTimeBonus.text = endRunGameResponse.timeBonus.ToString("#,0");
			textAttackBonus.text = endRunGameResponse.attackBonus.ToString("#,0");
			textTrickBonus.text = endRunGameResponse.trickBonus.ToString("#,0");
			textComboBonus.text = endRunGameResponse.comboBonus.ToString("#,0");
			textTouchBonus.text = endRunGameResponse.touchBonus.ToString("#,0");
			textItemBonus.text = endRunGameResponse.itemBonus.ToString("#,0");
		}
	}

	public void OnOK() {
		AudioManager.Instance.PlayButtonSE();
		GameObject.Destroy(this.gameObject);
	}
}

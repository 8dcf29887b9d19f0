using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Character detail: name, level and stats. The user record may be null (a character not owned,
/// from the select list); then only the name shows.
/// </summary>
public class CharacterDetail : MonoBehaviour
{
	public Text textName;
	public Text textLevel;
	public Text textPower;
	public Text textSpeed;
	public Text textStamina;
	public Text textBoost;
	public Text textLuck;
	public Text textScore;

	public void SetData(userCharacter user, mstCharacter mst)
	{
		textName.text = mst.characterName;

		bool owned = user != null;
		textLevel.text = owned ? user.characterLevel + " / " + mst.maxLevel : string.Empty;
		textPower.text = owned ? user.power.ToString() : string.Empty;
		textSpeed.text = owned ? user.speed.ToString() : string.Empty;
		textStamina.text = owned ? user.stamina.ToString() : string.Empty;
		textBoost.text = owned ? user.boost.ToString() : string.Empty;
		textLuck.text = owned ? user.luck.ToString() : string.Empty;
		textScore.text = owned ? user.score.ToString() : string.Empty;

		gameObject.SetActive(true);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}

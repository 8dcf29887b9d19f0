/*
 * Writes a character's name and stats (level, power, speed, stamina, boost, luck and score) into
 * text fields. On Start it shows the character whose serial is stored in user data. Either
 * overload can later overwrite the texts with another own character, found by serial, or with a
 * partner's values. The name comes from master data, looked up by character id. The stats come
 * from the user's character entry or straight from the partner.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCharactorStatus : MonoBehaviour
{
	public Text textCharStatusName;
	public Text textCharStatusLevel;
	public Text textCharStatusPower;
	public Text textCharStatusSpeed;
	public Text textCharStatusStamina;
	public Text textCharStatusBoost;
	public Text textCharStatusLuck;
	public Text textCharStatusScore;

	public Text textCharStatusLevelNum;
	public Text textCharStatusPowerNum;
	public Text textCharStatusSpeedNum;
	public Text textCharStatusStaminaNum;
	public Text textCharStatusBoostNum;
	public Text textCharStatusLuckNum;
	public Text textCharStatusScoreNum;

	// Use this for initialization
	void Start ()
	{
		SetData (GameData.Instance._userData.characterSerialNo);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Each value starts as the placeholder, so a missing character list, unknown serial or missing
	/// master entry shows placeholders rather than values left from an earlier call.
	/// </summary>
	public void SetData(long characterSerialNo)
	{
		string name   = "<N/A>";
		string level  = "<N/A>";
		string power  = "<N/A>";
		string speed  = "<N/A>";
		string stamina = "<N/A>";
		string boost   = "<N/A>";
		string luck    = "<N/A>";
		string score   = "<N/A>";

		userCharacterList charaList = GameData.Instance._userInfo.userCharacterList;
		if (charaList != null) {

			userCharacter charactor = charaList.FindBySerialNo (characterSerialNo);
			if (charactor != null) {
				level   = charactor.characterLevel.ToString ();
				power   = charactor.power.ToString ();
				speed   = charactor.speed.ToString ();
				stamina = charactor.stamina.ToString ();
				boost   = charactor.boost.ToString ();
				luck    = charactor.luck.ToString ();
				score   = charactor.score.ToString ();

				mstCharacterList masterList = MasterData.Instance.mstCharacterList;
				if (masterList != null) {
					mstCharacter master = masterList.FindById (charactor.characterId);
					if (master != null) {
						// The stats above are already set at this point, so a character missing
						// from master data shows real stats with a placeholder name.
						name = master.characterName;
					}
				}
			}
		}

		// The label fields such as textCharStatusLevel are never written here; only the name and
		// number fields change.
		this.textCharStatusName.text = name;
		this.textCharStatusLevelNum.text = level;
		this.textCharStatusPowerNum.text = power;
		this.textCharStatusSpeedNum.text = speed;
		this.textCharStatusStaminaNum.text = stamina;
		this.textCharStatusBoostNum.text = boost;
		this.textCharStatusLuckNum.text = luck;
		this.textCharStatusScoreNum.text = score;
	}


	/// <summary>
	/// The partner must be non-null, since its fields are read without a check. When the master
	/// lookup fails, the name falls back to an empty string, not the placeholder.
	/// </summary>
	public void SetData(stagePartner partner)
	{
		int characterId = partner.characterId;

		string name   = string.Empty;

		mstCharacterList masterList = MasterData.Instance.mstCharacterList;
		if (masterList != null) {
			mstCharacter master = masterList.FindById (characterId);
			if (master != null) {
				name = master.characterName;
			}
		}

		this.textCharStatusName.text = name;
		this.textCharStatusLevelNum.text = partner.characterLevel.ToString();
		this.textCharStatusPowerNum.text = partner.power.ToString();
		this.textCharStatusSpeedNum.text = partner.speed.ToString();
		this.textCharStatusStaminaNum.text = partner.stamina.ToString();
		this.textCharStatusBoostNum.text = partner.boost.ToString();
		this.textCharStatusLuckNum.text = partner.luck.ToString();
		this.textCharStatusScoreNum.text = partner.score.ToString();
	}
}

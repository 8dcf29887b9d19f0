/*
 * SetData keeps the user character and shows its name with the current level and that level plus
 * one; OK asks the server to raise it by serial number, and a successful reply closes the popup
 * before reporting OK to the caller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-up confirmation. OK sends LevelUpCharacter and returns 1 on success; cancel returns 0.
/// </summary>
public class CharacterLevelUp : MonoBehaviour
{
	public Text textName;
	public Text textLevelBefore;
	public Text textLevelAfter;

	userCharacter character;
	MenuPopup.OnFinishDelegate onFinish;

	public void SetData(userCharacter character, MenuPopup.OnFinishDelegate onFinish)
	{
		this.character = character;
		this.onFinish = onFinish;

		string name = string.Empty;
		// A character id missing from the master leaves the name empty; the levels still show,
		// e.g. level 9 gives 9 and 10.
		mstCharacter mst = MasterData.Instance.mstCharacterList.FindById(character.characterId);
		if (mst != null)
		{
			name = mst.characterName;
		}
		textName.text = name;
		textLevelBefore.text = character.characterLevel.ToString();
		textLevelAfter.text = (character.characterLevel + 1).ToString();
	}

	void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
		if (onFinish != null) { onFinish((int)MenuPopup.RESULT.CANCEL); }
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		// The indicator shows only when the request was sent; otherwise nothing changes on screen.
		if (Client.Instance != null && Client.Instance.LevelUpCharacter(character.characterSerialNo, OnResultLevelUp))
		{
			Indicator.Show(false);
		}
	}

	void OnResultLevelUp(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();

		// On failure the popup stays open.
		if (result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		Close();
		if (onFinish != null) { onFinish((int)MenuPopup.RESULT.OK); }
	}
}

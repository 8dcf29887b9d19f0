using UnityEngine;
using zenlara;

/// <summary>
/// Character change popup: one CharacterSelectItem row per master character (select when owned,
/// buy when it can be bought, lock otherwise). Selecting reports the owned serial number.
/// </summary>
public class CharacterSelect : MonoBehaviour
{
	public CharacterSelectItem prefabCharacterSelectItem;
	public GameObject content;

	public delegate void OnSelectDelegate(long serialNo);
	public OnSelectDelegate onSelectDelegate;

	long characterSerialNo;

	/// <summary>
	/// characterSerialNo is the character shown now; its row is marked selected.
	/// </summary>
	public void Show(long characterSerialNo)
	{
		this.characterSerialNo = characterSerialNo;
		UpdateList();
	}

	void UpdateList()
	{
		// Old rows go at the end of the frame.
		for (int i = 0; i < content.transform.childCount; i++)
		{
			Destroy(content.transform.GetChild(i).gameObject);
		}

		mstCharacterList mstList = MasterData.Instance.mstCharacterList;
		userCharacterList userList = GameData.Instance._userInfo.userCharacterList;
		if (mstList == null || userList == null)
		{
			return;
		}

		int currentId = 0;
		userCharacter current = userList.FindBySerialNo(characterSerialNo);
		if (current != null)
		{
			currentId = current.characterId;
		}

		foreach (mstCharacter mst in mstList)
		{
			bool have = FindOwned(mst.characterId) != null;
			CharacterSelectItem item = Utility.Instantiate<CharacterSelectItem>(prefabCharacterSelectItem, content);
			if (item != null)
			{
				item.SetData(mst, have && mst.characterId == currentId, have, !have);
			}
		}
	}

	userCharacter FindOwned(int characterId)
	{
		return GameData.Instance._userInfo.userCharacterList.Find(delegate(userCharacter c)
		{
			return c.characterId == characterId;
		});
	}

	void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
	}

	public void OnSelect(int characterId)
	{
		userCharacter chr = FindOwned(characterId);
		if (chr != null)
		{
			Close();
			if (onSelectDelegate != null) { onSelectDelegate(chr.characterSerialNo); }
		}
	}

	/// <summary>
	/// After a purchase the rows are rebuilt, so the new character can be selected.
	/// </summary>
	public void OnBuy(int characterId)
	{
		MenuPopup.showCharacterUnlock(characterId, delegate(int ret)
		{
			if (ret == 1)
			{
				UpdateList();
			}
		});
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms the entered name and sends it. Cancel goes back to the name entry.
/// </summary>
public class PlayerNameInputConf : MonoBehaviour
{
	public Text textPlayerName;

	string playerName;

	public void SetData(string playerName)
	{
		this.playerName = playerName;
		textPlayerName.text = playerName;
	}

	void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		if (Client.Instance != null && Client.Instance.ChangeName(playerName, OnResultChangeName))
		{
			Indicator.Show(false);
		}
	}

	void OnResultChangeName(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();

		if (result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		// Closing this shows the name entry again (top of the stack), which then finishes.
		Close();
		PlayerNameInput input = FindObjectOfType<PlayerNameInput>();
		if (input != null)
		{
			input.Finish();
		}
	}
}

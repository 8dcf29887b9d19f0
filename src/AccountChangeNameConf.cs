/*
 * SetData must run first, since it stores the name that OK later sends. OK shows the indicator
 * only once the client accepts the request; the callback hides it, then either shows the error
 * dialog or closes before calling OnNameChanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms a new player name from the options and sends it; success shows the complete popup.
/// </summary>
public class AccountChangeNameConf : MonoBehaviour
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
		// With no client, or a refused request, no indicator shows and the popup stays open for
		// another try.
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

		Close();
		OnNameChanged();
	}

	protected virtual void OnNameChanged()
	{
		MenuPopup.ShowAccountChangeNameComplete();
	}
}

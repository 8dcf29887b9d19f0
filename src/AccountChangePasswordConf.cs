/*
 * SetData must run before OK, as OnOK sends whatever passwords it stored; the reply reaches
 * OnResultChangePassword, which ends the wait on success and on failure alike.
 */
using UnityEngine;

/// <summary>
/// Confirms the password change and sends it; success shows the complete popup.
/// </summary>
public class AccountChangePasswordConf : MonoBehaviour
{
	string oldPassword;
	string newPassword;

	public void SetData(string oldPassword, string newPassword)
	{
		this.oldPassword = oldPassword;
		this.newPassword = newPassword;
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
		// When Client is missing or refuses to send, no indicator shows and the popup stays open
		// for another try.
		if (Client.Instance != null && Client.Instance.ChangePassword(oldPassword, newPassword, OnResultChangePassword))
		{
			Indicator.Show(false);
		}
	}

	void OnResultChangePassword(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();

		if (result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		Close();
		MenuPopup.ShowAccountChangePasswordComplete();
	}
}

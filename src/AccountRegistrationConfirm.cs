/*
 * SetData stores the four registration values and echoes only the mail address on screen, and OK
 * sends them unchanged; the reply callback hides the indicator, then either shows the API error
 * with this popup left open or closes it and opens the complete popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms the account registration (mail, password, secret question) and sends it; success shows
/// the complete popup.
/// </summary>
public class AccountRegistrationConfirm : MonoBehaviour
{
	public Text textMailAddress;

	string mailAddress;
	string password;
	int questionId;
	string answer;

	public void SetData(string mailAddress, string password, int questionId, string answer)
	{
		this.mailAddress = mailAddress;
		this.password = password;
		this.questionId = questionId;
		this.answer = answer;
		textMailAddress.text = mailAddress;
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
		// The indicator appears only if the request went out, so a refused send leaves nothing to
		// hide.
		if (Client.Instance != null && Client.Instance.RegisterAccount(mailAddress, password, questionId, answer, OnResultRegisterAccount))
		{
			Indicator.Show(false);
		}
	}

	void OnResultRegisterAccount(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		Indicator.Hide();

		if (result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		Close();
		MenuPopup.ShowAccountRegistrationComplete();
	}
}

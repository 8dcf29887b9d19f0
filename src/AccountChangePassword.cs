using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Password change of the registered account: the current and the new password; OK opens the
/// confirmation, which sends them.
/// </summary>
public class AccountChangePassword : MonoBehaviour
{
	public InputField inputOldPassword;
	public InputField inputNewPassword;

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		MenuPopup.ShowAccountChangePasswordConfirm(GameData.Instance._userData.mailAddress, inputOldPassword.text, inputNewPassword.text);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}

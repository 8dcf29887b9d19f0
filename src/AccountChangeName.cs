using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name entry of the options; OK opens the confirmation, which sends the name.
/// </summary>
public class AccountChangeName : MonoBehaviour
{
	public InputField inputName;

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		MenuPopup.ShowAccountChangeNameConfirm(inputName.text);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name entry of a new user. OK opens the confirmation; once the name is sent, the confirmation
/// calls Finish, which closes this popup and returns 1.
/// </summary>
public class PlayerNameInput : MonoBehaviour
{
	public InputField inputName;

	MenuPopup.OnFinishDelegate onFinish;

	public void SetDelegate(MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;
	}

	public void OnOK()
	{
		// An empty name is refused; the popup stays as it is.
		if (string.IsNullOrEmpty(inputName.text))
		{
			return;
		}

		AudioManager.Instance.PlayButtonSE();
		MenuPopup.ShowPlayerNameInputConf(inputName.text);
	}

	/// <summary>
	/// Called by PlayerNameInputConf after the server accepted the name.
	/// </summary>
	public void Finish()
	{
		MenuPopup.Instance.Close(gameObject);
		if (onFinish != null) { onFinish(1); }
	}
}

using UnityEngine;
using UnityEngine.UI;
using zenlara.protocol;

/// <summary>
/// Takeover of a registered account by its mail and password: the server moves it to this device,
/// and the title then logs in as that account.
/// </summary>
public class AcountTakeover : MonoBehaviour
{
	public InputField inputMailAddress;
	public InputField inputPassword;

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		Indicator.Show(false);

		// A device with no key gets one first, as the intro does.
		if (GameData.Instance.deviceKey == null || GameData.Instance.deviceKey.Length < 5) {
			Client.Instance.CreateDeviceKey(delegate(Client.RESULTTYPE result, Protocol protocol)
			{
				if (result == Client.RESULTTYPE.SUCCESS) {
					TransferGameData();
				} else {
					OnResultTransferGameData(result, protocol);
				}
			});
		} else {
			TransferGameData();
		}
	}

	void TransferGameData()
	{
		Client.Instance.TransferGameData(SystemInfo.deviceModel, inputMailAddress.text, inputPassword.text, OnResultTransferGameData);
	}

	void OnResultTransferGameData(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();

		if (result != Client.RESULTTYPE.SUCCESS) {
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		MenuPopup.Instance.Close(gameObject);
		// Outside the title, the menu's session is the old account's: the title logs in anew.
		if (Main.currentScene != Main.SCENE.TITLE) {
			StartScreen.CloseAndLoad(Main.SCENE.TITLE);
		}
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Terms-of-use confirmation shown to a new user on the title. OK returns 1, cancel 0.
/// </summary>
public class AgreementConf : MonoBehaviour
{
	MenuPopup.OnFinishDelegate onFinish;

	public void SetDelegate(MenuPopup.OnFinishDelegate onFinish)
	{
		this.onFinish = onFinish;
	}

	void Close(int ret)
	{
		MenuPopup.Instance.Close(gameObject);
		if (onFinish != null) { onFinish(ret); }
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		Close(1);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close(0);
	}
}

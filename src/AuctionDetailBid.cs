using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Price entry for a bid. OK hands the entered price on with true, cancel gives (false, 0).
/// </summary>
public class AuctionDetailBid : MonoBehaviour
{
	public InputField inputPrice;

	public Action<bool, int> onFinish;

	void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnOK()
	{
		// Nothing happens until the field holds a number.
		int price;
		if (!int.TryParse(inputPrice.text, out price)) {
			return;
		}
		AudioManager.Instance.PlayButtonSE();
		Close();
		if (onFinish != null) onFinish(true, price);
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
		if (onFinish != null) onFinish(false, 0);
	}
}

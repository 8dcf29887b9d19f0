using System;
using UnityEngine;

/// <summary>
/// In-game tutorial popup: shows the hint of each feature the quest's TutorialInfo turns on,
/// and calls back when closed.
/// </summary>
public class Tutrial : MonoBehaviour
{
	public GameObject hintStamina;		// スタミナゲージの説明
	public GameObject hintMagic;		// 魔法ゲージの説明
	public GameObject hintUseMagic;		// 魔法の使い方
	public GameObject hintSwitchPlayer;	// パートナー交代の説明

	private Action onFinish;

	public void SetData(TutorialInfo info, Action onFinish)
	{
		this.onFinish = onFinish;
		SetHint(hintStamina, info != null && info.showStaminaGuage);
		SetHint(hintMagic, info != null && info.showMagicGuage);
		SetHint(hintUseMagic, info != null && info.enableUseMagic);
		SetHint(hintSwitchPlayer, info != null && info.enableSwitchPlayer);
		gameObject.SetActive(true);
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		gameObject.SetActive(false);

		Action callback = onFinish;
		onFinish = null;
		if (callback != null) {
			callback();
		}
	}

	private void SetHint(GameObject hint, bool show)
	{
		if (hint != null) {
			hint.SetActive(show);
		}
	}
}

using UnityEngine;

/// <summary>
/// Put on a tutorial quest: which parts of the HUD the run shows and allows, and so which hints
/// the tutorial popup explains.
/// </summary>
public class TutorialInfo : MonoBehaviour
{
	public bool showStaminaGuage = true;	// スタミナゲージを出す
	public bool showMagicGuage = true;		// 魔法ゲージを出す
	public bool enableUseMagic = true;		// 魔法を使える
	public bool enableSwitchPlayer = true;	// パートナーと交代できる
}

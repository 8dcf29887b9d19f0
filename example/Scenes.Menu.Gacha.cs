// The host's builder for the menu's gacha section (MenuGacha, its banners and result popups).
using UnityEngine;

public static partial class Scenes
{
	static MenuGacha MenuGacha(Transform parent)
	{
		MenuGacha gacha = Kit.Make<MenuGacha>("MenuGacha", parent);
		gacha.bgm = new AudioClipInfo { audioClipName = "rq_bgm_002" };
		gacha.gameObject.AddComponent<Animator>().runtimeAnimatorController = SlideInOut();
		// One production per best rarity, ★2 to ★5: its animator waits in idle until the trigger
		// "start", then plays for the production's length.
		gacha.prefabProduction = new event_trigger_script[4];
		for (int i = 0; i < 4; i++) {
			GameObject production = Kit.Prefab("GachaProduction" + (i + 2));
			gacha.prefabProduction[i] = production.AddComponent<event_trigger_script>();
			production.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
				.State("Base Layer.idle")
				.State("Base Layer.play", null, gacha.prefabProduction[i].duration, "Base Layer.end")
				.State("Base Layer.end")
				.On("start", "Base Layer.play", "Base Layer.idle");
		}
		// The result cards and the summary's cells sample their animator's clip; the cards show the
		// rarity sprite (★1 to ★5).
		Sprite[] rarity = new Sprite[5];
		for (int i = 0; i < 5; i++) rarity[i] = Resources.Load<Sprite>("rarity_" + (i + 1));
		gacha.prefabGachaResultMultiItem.gameObject.AddComponent<Animator>();
		gacha.prefabGachaResultMultiItem.spriteRarityList = rarity;
		gacha.prefabGachaResultSingleItem.gameObject.AddComponent<Animator>();
		gacha.prefabGachaResultSingleItem.spriteRarityList = rarity;
		gacha.prefabGachaResult.prefabGachaResultItem.gameObject.AddComponent<Animator>();
		return gacha;
	}
}

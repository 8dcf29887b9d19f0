// The host's builder for the menu's costume section (MenuCostume: synthesis and sell pages).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static MenuCostume MenuCostume(Transform parent)
	{
		MenuCostume costume = Kit.Make<MenuCostume>("MenuCostume", parent);
		Tabs(costume.tabGroup, 2);
		costume.pageSynthesis.prefabCharacterSort = Kit.Prefab(typeof(CharacterSort));
		CostumeGrid(costume.pageSynthesis.costumeList);
		costume.pageSell.prefabCharacterSort = Kit.Prefab(typeof(CharacterSort));
		costume.pageSell.prefabConfirmDialog = Kit.Prefab(typeof(SynthesisSell_SellComf));
		CostumeGrid(costume.pageSell.costumeList);
		// The material list the synthesis popup opens, shown in its scroll view's viewport.
		CostumeGrid(Kit.Prefab<CostumeList>());
		ScrollRect scroll = Kit.Prefab<SynthesisSell_Select>().scrollRect;
		if (scroll.viewport == null) scroll.viewport = (RectTransform)Kit.Object("Viewport", scroll.transform).transform;
		SynthesisSellProduction(Kit.Prefab<SynthesisSell_Production>());
		return costume;
	}

	// The synthesis production: a card slot for each material (up to 10) and the animator that
	// plays the evolution when "great_success" is set.
	static void SynthesisSellProduction(SynthesisSell_Production production)
	{
		if (production.GetComponent<Animator>() != null) return;
		GameObject[] slots = new GameObject[10];
		for (int i = 0; i < slots.Length; i++) slots[i] = Kit.Object("goSelectItem" + i, production.transform);
		Kit.Set(production, "goSelectItem", slots);
		production.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
			.State("Base Layer.success")
			.State("Base Layer.great_success")
			.On("great_success", "Base Layer.great_success", "Base Layer.success", true);
	}
}

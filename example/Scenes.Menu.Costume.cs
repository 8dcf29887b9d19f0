// The host's builder for the menu's costume section (MenuCostume: synthesis and sell pages).
using UnityEngine;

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
		// The material list the synthesis popup opens.
		CostumeGrid(Kit.Prefab<CostumeList>());
		return costume;
	}
}

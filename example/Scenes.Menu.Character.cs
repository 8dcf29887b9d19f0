// The host's builder for the menu's character section (MenuCharacter and its costume list).
using UnityEngine;

public static partial class Scenes
{
	static MenuCharacter MenuCharacter(Transform parent)
	{
		MenuCharacter character = Kit.Make<MenuCharacter>("MenuCharacter", parent);
		character.prefabCharacterLevelUpProduction = Kit.Prefab("CharacterLevelUpProduction");
		MenuCharactorCostumeList list = character.costumeList;
		list.prefabCharacterSort = Kit.Prefab(typeof(CharacterSort));
		CostumeGrid(list.costumeList);
		return character;
	}
}

// The host's builder for the menu's pre-run section (MenuGameSelect: character and boosters, then the
// partner).
using UnityEngine;

public static partial class Scenes
{
	static MenuGameSelect MenuGameSelect(Transform parent)
	{
		MenuGameSelect select = Kit.Make<MenuGameSelect>("MenuGameSelect", parent);
		// The item page holds the booster slots and their description, the partner page the snap list.
		select.boosterItemList.transform.SetParent(select.select_item.transform, false);
		select.textBoosterDesc.transform.SetParent(select.select_item.transform, false);
		select.fiendScrollView.transform.SetParent(select.select_friend.transform, false);
		BoosterSlot(select.prefabBoosterItem);
		return select;
	}

	// A booster slot takes its tap and long tap through UIEventLongTap.
	static void BoosterSlot(BoosterItem slot)
	{
		if (slot.GetComponent<UIEventLongTap>() != null) return;
		UIEventLongTap tap = slot.gameObject.AddComponent<UIEventLongTap>();
		tap.onClick = new UIEventLongTap.TriggerEvent();
		tap.onClick.AddListener(slot.OnClick);
		tap.onLongtap = new UIEventLongTap.TriggerEvent();
		tap.onLongtap.AddListener(slot.OnLongtap);
	}
}

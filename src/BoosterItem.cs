using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One booster slot of the pre-run page. A tap (or long tap, wired through UIEventLongTap) is
/// passed to the MenuGameSelect above it, which decides the selection.
/// </summary>
public class BoosterItem : MonoBehaviour
{
	public Image iconBooster;
	public Text textCost;
	public GameObject iconSelect;

	[HideInInspector]
	public int boosterItemId;
	[HideInInspector]
	public int magicCost;
	[HideInInspector]
	public string effectDescription;

	bool _isSelected;
	public bool isSelected
	{
		get { return _isSelected; }
		set
		{
			_isSelected = value;
			iconSelect.SetActive(_isSelected);
		}
	}

	/// <summary>
	/// Fills the slot from the booster master; an unknown id leaves cost 0 and no description. The cost
	/// is shown as stored (negative, e.g. -150: MenuGameSelect adds it to the magic power).
	/// </summary>
	public void Setdata(int boosterItemId)
	{
		this.boosterItemId = boosterItemId;
		magicCost = 0;
		effectDescription = string.Empty;

		mstBoosterItem mst = MasterData.Instance.mstBoosterItemList.FindById(boosterItemId);
		if (mst != null)
		{
			magicCost = mst.magicCost;
			effectDescription = mst.effectDescription;
		}

		textCost.text = magicCost.ToString("#,0");
		AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.BOOSTER, boosterItemId, iconBooster);
		isSelected = false;
	}

	public void OnClick()
	{
		GetComponentInParent<MenuGameSelect>().OnClickBoosterItem(this);
	}

	public void OnLongtap()
	{
		GetComponentInParent<MenuGameSelect>().OnLongtapBoosterItem(this);
	}
}

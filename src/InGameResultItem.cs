/*
 * Displays one item won in a run as an icon: the object is hidden on Awake and only shown once
 * SetData has chosen an icon from the item's distribution type and id.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameResultItem : MonoBehaviour {

	public Image iconRarityBG;
	public Image iconItem;
	public Image iconNew;

	// Use this for initialization
	void Awake () {
		// Kept hidden until SetData fills in the icon, so an unfilled slot is never visible.
		this.gameObject.SetActive(false);
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetData(EndRunGameResponse.winItem item)
	{
		// The magic crystal, crystal and magic types use icon index 0. The character, costume and
		// booster types pass distId. Any other type falls back to the question-mark sprite.
		switch(item.distType)
		{
		case (int)PresentType.MAGIC_CRYSTAL:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC_CRYSTAL, 0, iconItem);
			break;
		case (int)PresentType.CRYSTAL:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_CRYSTAL, 0, iconItem);
			break;
		case (int)PresentType.MAGIC:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC, 0, iconItem);
			break;
		case (int)PresentType.CHARACTOR:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.CHARACTOR, item.distId, iconItem);
			break;
		case (int)PresentType.COSTUME:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, item.distId, iconItem);
			break;
		case (int)PresentType.BOOSTER:
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.BOOSTER, item.distId, iconItem);
			break;
		default:
			iconItem.sprite = AssetDataBank.Instance.iconQuestion;
			break;
		}
		// The new badge is switched off on every call.
		iconNew.gameObject.SetActive(false);

		this.gameObject.SetActive(true);
	}
}

/*
 * Shop row for one magic crystal product. It shows the amount, the yen price, the description and
 * the card image, and sends taps to the parent shop popup.
 */
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class ShopMagicCrystalItem : MonoBehaviour
{
	public Text	textNumber;
	public Text	textPrice;
	public Text	textDesc;
	public Image imgCard;

	private	mstShopMagicCrystal	item;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetData(mstShopMagicCrystal item){
		this.item = item;

		textNumber.text = item.distMagicCrystal.ToString() + " 個";
		// For example, a price of 480 shows as "￥ 480".
		textPrice.text = "￥ " + item.price.ToString();
		textDesc.text = item.description;

		AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.SHOP_MAGIC_CRYSTAL,item.goodsId,imgCard);

		gameObject.SetActive(true);

	}
	public void OnBuy(){
		AudioManager.Instance.PlayButtonSE();

		// Uses the parent hierarchy rather than a scene search, so the row only works while it
		// sits under a ShopMagicCrystal, as it does when built into that popup's scroll content.
		GetComponentInParent<ShopMagicCrystal>().OnSelectItem(item);
	}
}

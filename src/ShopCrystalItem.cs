/*
 * Shop row for one crystal product. It shows the amount, the price and the card image, and sends
 * buy taps to the crystal shop popup.
 */
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class ShopCrystalItem : MonoBehaviour
{
	public Text	textNumber;
	public Text	textPrice;
	public Image imgCard;

	private	mstShopCrystal	item;

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetData(mstShopCrystal item){
		this.item = item;

		// For example, a distCrystal of 50 shows as "50 個".
		textNumber.text = item.distCrystal.ToString() + " 個";
		textPrice.text = item.price.ToString();

		AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.SHOP_CRYSTAL,item.goodsId,imgCard);

		gameObject.SetActive(true);

	}

	public void OnBuy(){
		AudioManager.Instance.PlayButtonSE();
		// The popup is found by a scene-wide search for a ShopCrystal, and the stored item is
		// passed to its OnBuy.
		FindObjectOfType<ShopCrystal>().OnBuy(item);
	}


}

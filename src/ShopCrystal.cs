/*
 * Runs the crystal shop, where crystal is bought with magic crystal. Start builds one row per
 * master shop entry, and Update keeps both balance labels in step with GameData every frame. A
 * row's buy button calls OnBuy. OnBuy checks the holding cap and the balance, opens a confirmation
 * dialog, sends the purchase request on OK, and shows a completion dialog with the server's before
 * and after values.
 */
using zenlara.protocol;
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class ShopCrystal : MonoBehaviour
{
	private const string DIALOG_TITLE = "水晶ショップ";
	public ShopCrystalItem prefabShopCrystalItem;
	public ShopCrystalConf prefabShopCrystalConf;
	public ShopCrystalComp prefabShopCrystalComp;
	public UnityEngine.UI.ScrollRect	scrollView;
	public Text textMagicCrystal;
	public Text textCrystal;
	/// <summary>
	/// Both counts start at -1, which no real balance equals, so the first UpdateState always
	/// writes the labels.
	/// </summary>
	private int		numMagicCrystal = -1;
	private int		numCrystal = -1;

	// Use this for initialization
	void Start()
	{
		UpdateList();
		UpdateState();
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateState();
	}


	/// <summary>
	/// Labels are only rewritten when the value changed, so polling from Update is cheap. Balance
	/// changes made elsewhere, such as after a purchase, still show up within a frame.
	/// </summary>
	private void UpdateState(){
		if(numMagicCrystal != GameData.Instance._userData.magicCrystal){
			numMagicCrystal = GameData.Instance._userData.magicCrystal;
			textMagicCrystal.text = numMagicCrystal.ToString("#,0");
		}

		if(numCrystal != GameData.Instance._userData.crystal){
			numCrystal = GameData.Instance._userData.crystal;
			textCrystal.text = numCrystal.ToString("#,0");
		}
	}

	private void UpdateList(){
		//生成済みのオブジェクトを全部破棄
		foreach (Transform element in scrollView.content.gameObject.transform) {
			// Destroy is deferred, so removing children while iterating the transform does not
			// disturb the loop.
			Destroy(element.gameObject);
		}

		mstShopCrystalList shopCrystalList = MasterData.Instance.mstShopCrystalList;
		if (shopCrystalList != null){
			foreach(mstShopCrystal item in shopCrystalList){
				ShopCrystalItem newObj;
				newObj = Utility.Instantiate(prefabShopCrystalItem,scrollView.content.gameObject);
				if(newObj != null){
					newObj.SetData(item);
				}
			}
		}
	}

	public void	OnClose(){
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnBuy(mstShopCrystal item){
		int currCrystal = 		GameData.Instance._userData.crystal;
		int addCrystal = item.distCrystal;

		// The purchase is rejected if it would push crystal past 99,999,999. For example, holding
		// 99,999,990 and buying 20 gives 100,000,010, which is over the cap.
		if(currCrystal + addCrystal > 99999999){
			string dialogMessage = "所持上限を超えるため\n購入できません。";
			MenuPopup.Instance.ShowDialogOK(DIALOG_TITLE,dialogMessage);
			return;
		}

		// The balance check runs after the cap check, so a player who is both capped and short
		// only sees the cap message.
		if(GameData.Instance._userData.magicCrystal < item.price){
			string dialogMessage = "魔水晶が足りません。";
			MenuPopup.Instance.ShowDialogOK(DIALOG_TITLE,dialogMessage);
			return;
		}

		ShopCrystalConf newObj = Utility.Instantiate(prefabShopCrystalConf,MenuPopup.Instance.gameObject);
		if(newObj != null){
			// The confirmation dialog passes 1 for OK and 0 for cancel. Only 1 sends BuyCrystal,
			// and the indicator appears only if the send succeeded.
			newObj.Show( item,delegate(int ret){
				if(ret==1){
					if(Client.Instance != null){
						if(Client.Instance.BuyCrystal(item.goodsId,OnResultBuyCrystal) == true){
							Indicator.Show(false);
						}
					}
				}
			});
		}
	}

	private void OnResultBuyCrystal(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();

		if(result == Client.RESULTTYPE.SUCCESS)
		{
			ShopCrystalComp newObj = Utility.Instantiate(prefabShopCrystalComp,MenuPopup.Instance.gameObject);
			if(newObj != null){
				// On success the protocol is cast to buyCrystal, and its beforeCrystal and
				// afterCrystal values come from the server rather than from local arithmetic.
				buyCrystal param = (buyCrystal)protocol;
				newObj.Show(param.beforeCrystal,param.afterCrystal);
			}
		}
		else
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result,protocol);
		}
	}

	public void OnRegalTokutei(){
		MenuPopup.Instance.ShowRegalTokutei();
	}
	public void OnRegalSikin(){
		MenuPopup.Instance.ShowRegalSikin();
	}
}

/*
 * Runs the real-money magic crystal shop. Start builds one row per master entry, and Update keeps
 * the balance label current. Choosing a row opens a confirmation dialog. On OK it checks the 9999
 * holding cap and whether purchasing is available, then starts a store purchase whose callback
 * shows a completion, cancel or failure dialog. The balance button shows the paid and unpaid
 * breakdown.
 */
using zenlara.protocol;
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class ShopMagicCrystal : MonoBehaviour
{
	private const string FMT_BALANCE_DESC = "\n有償魔水晶：{0:#,0}個\n無償魔水晶：{1:#,0}個\n\n<size=20>※魔水晶は有償魔水晶から消費されます。</size>";
	public ShopMagicCrystalItem prefabShopMagicCrystalItem;
	public ShopMagicCrystalConf	prefabShopMagicCrystalConf;
	public ShopMagicCrystalComp	prefabShopMagicCrystalComp;
	public UnityEngine.UI.ScrollRect	scrollView;
	public Text textMagicCrystal;
	/// <summary>
	/// -1 forces the first UpdateState to write the label.
	/// </summary>
	private int		numMagicCrystal = -1;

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


	private void UpdateState(){
		if(numMagicCrystal != GameData.Instance._userData.magicCrystal){
			numMagicCrystal = GameData.Instance._userData.magicCrystal;
			textMagicCrystal.text = numMagicCrystal.ToString("#,0");
		}
	}

	private void UpdateList(){

		mstShopMagicCrystalList shopMagicCrystalList = MasterData.Instance.mstShopMagicCrystalList;
		if (shopMagicCrystalList != null){
			foreach(mstShopMagicCrystal item in shopMagicCrystalList){
				ShopMagicCrystalItem newObj;
				newObj = Utility.Instantiate(prefabShopMagicCrystalItem,scrollView.content.gameObject);
				if(newObj != null){
					newObj.SetData(item);
				}
			}
		}
	}

	public	void	OnSelectItem(mstShopMagicCrystal item){

		ShopMagicCrystalConf newObj = Utility.Instantiate(prefabShopMagicCrystalConf,MenuPopup.Instance.gameObject);
		if(newObj != null){
			newObj.Show( item,delegate(int ret){
				if(ret==1){
					int currmc = GameData.Instance._userData.magicCrystal;
					int addmc = item.distMagicCrystal;

					// For example, 9990 held plus 20 bought is 10010, which exceeds 9999, so the
					// purchase is refused before the store is contacted.
					if(currmc + addmc > 9999){
						MenuPopup.Instance.ShowDialogOK(string.Empty,"所持上限を超えるため\n購入できません。");
						return;
					}

					if(	PurchaseManager.Instance.CanPurchase() == false ){
						MenuPopup.Instance.ShowDialogOK(string.Empty,"課金処理が行えません。");
						return;
					}

					// currmc is captured before the purchase and the after value is read again
					// from GameData inside the callback. The completion dialog therefore shows
					// whatever balance GameData holds once the purchase reports OK.
					bool started = PurchaseManager.Instance.DoPurchase( item, delegate(PurchaseManager.RESULT result) {
						Indicator.Hide();

						if(result == PurchaseManager.RESULT.OK){
							ShopMagicCrystalComp compObj = Utility.Instantiate(prefabShopMagicCrystalComp,MenuPopup.Instance.gameObject);
							if(compObj != null){
								compObj.Show(currmc,GameData.Instance._userData.magicCrystal);
							}
						}
						if(result == PurchaseManager.RESULT.CANCEL){
							MenuPopup.Instance.ShowDialogOK(string.Empty,"購入はキャンセルされました。");
						}
						if(result == PurchaseManager.RESULT.FAILED){
							MenuPopup.Instance.ShowDialogOK(string.Empty,"購入できませんでした。");
						}
					} );

					// DoPurchase returning false means no purchase started and the callback will
					// not report it, so the same "cannot process" message is shown here.
					if(	started == false ){
						MenuPopup.Instance.ShowDialogOK(string.Empty,"課金処理が行えません。");
					}
				}
			});
		}
	}

	private void Close(){
		MenuPopup.Instance.Close(gameObject);
	}

	public void OnClose(){
		AudioManager.Instance.PlayCancelSE();
		Close();
	}

	public void OnShowBalance(){
		int paidMc = GameData.Instance._userData.paidMagicCrystal;
		// The unpaid share is the total minus the paid amount. For example, 120 in total with 80
		// paid shows 80 paid and 40 unpaid.
		int outofMc = GameData.Instance._userData.magicCrystal - paidMc;
		string	detail = string.Format(FMT_BALANCE_DESC,paidMc,outofMc);

		MenuPopup.Instance.ShowDialogOK("魔水晶未使用残高内訳",detail);
	}

	public void OnRegalTokutei(){
		MenuPopup.Instance.ShowRegalTokutei();
	}
	public void OnRegalSikin(){
		MenuPopup.Instance.ShowRegalSikin();
	}
}

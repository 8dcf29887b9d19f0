/*
 * Confirmation dialog for a magic crystal purchase. Show previews the balance after adding the
 * product's amount and stores a callback. OK and Cancel destroy the dialog and report 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMagicCrystalConf : MonoBehaviour
{
	private const string FMT_DESC_JP = "「{0}」を購入しますか";

	public Text textDescription;

	public Text textCurrentMagicCrystal;
	public Text textAfterMagicCrystal;

	/// <summary>
	/// Set only by Show, so Show has to run before either button is pressed.
	/// </summary>
	MenuPopup.OnFinishDelegate onFinish;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}
	public	void Show( mstShopMagicCrystal mst, MenuPopup.OnFinishDelegate onFinish){
		this.onFinish = onFinish;

		int currMagicCrystalvalue = GameData.Instance._userData.magicCrystal;

		// No deduction is previewed, because the price is paid through the store and not in magic
		// crystal. For example, 100 plus 50 previews as 150.
		int afterMagicCrystalvalue = currMagicCrystalvalue + mst.distMagicCrystal;

		textCurrentMagicCrystal.text = currMagicCrystalvalue.ToString("#,0");
		textAfterMagicCrystal.text = afterMagicCrystalvalue.ToString("#,0");

		textDescription.text = string.Format(FMT_DESC_JP,mst.goodsName);

		this.gameObject.SetActive(true);
	}
	private void Close(){
		Destroy(gameObject);
	}
	public void OnOK(){
		AudioManager.Instance.PlayButtonSE();
		Close();
		// The callback runs after Close because Destroy is deferred. The caller treats 1 as
		// confirm.
		onFinish((int)1);
	}
	public void OnCancel(){
		AudioManager.Instance.PlayCancelSE();
		Close();
		onFinish((int)0);
	}
}

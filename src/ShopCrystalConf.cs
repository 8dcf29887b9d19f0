/*
 * Confirmation dialog for a crystal purchase. Show previews the magic crystal spent and the
 * crystal gained, then stores a callback. OK and Cancel each destroy the dialog and report 1 or 0
 * through that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCrystalConf : MonoBehaviour
{
	private const string FMT_DESC_JP = "「{0}」を購入しますか";

	public Text textDescription;

	public Text textCurrentMagicCrystal;
	public Text textAfterMagicCrystal;

	public Text textCurrentCrystal;
	public Text textAfterCrystal;

	/// <summary>
	/// Set only in Show, so Show must run before OK or Cancel is pressed.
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
	public	void Show( mstShopCrystal mst, MenuPopup.OnFinishDelegate onFinish){
		this.onFinish = onFinish;

		int currMagicCrystalvalue = GameData.Instance._userData.magicCrystal;
		int currCrystalvalue = GameData.Instance._userData.crystal;

		// For example, 100 magic crystal and a price of 30 preview as 70. 500 crystal plus a
		// distCrystal of 50 previews as 550.
		int afterMagicCrystalvalue = currMagicCrystalvalue - mst.price;
		int afterCrystalvalue = currCrystalvalue + mst.distCrystal;

		textCurrentMagicCrystal.text = currMagicCrystalvalue.ToString("#,0");
		textAfterMagicCrystal.text = afterMagicCrystalvalue.ToString("#,0");

		textCurrentCrystal.text = currCrystalvalue.ToString("#,0");
		textAfterCrystal.text = afterCrystalvalue.ToString("#,0");

		textDescription.text = string.Format(FMT_DESC_JP,mst.goodsName);

		this.gameObject.SetActive(true);
	}


	private void Close(){
		Destroy(gameObject);
	}

	public void OnOK(){
		AudioManager.Instance.PlayButtonSE();
		Close();
		// Destroy is deferred to the end of the frame, so the callback still runs after Close and
		// can open the next dialog.
		onFinish((int)1);
	}

	public void OnCancel(){
		AudioManager.Instance.PlayCancelSE();
		Close();
		onFinish((int)0);
	}
}

/*
 * Popup that offers a full AP refill for a fixed cost in magic crystal. Start reads the player's
 * AP and crystal count once, picks one of three states (AP full, too few crystals, or refill
 * possible) and sets the two flags that decide what OnOK does. OnOK either opens the crystal shop
 * or sends the refill request.
 */
using UnityEngine;
using zenlara;
using zenlara.protocol;
using UnityEngine.UI;

public class RecoverActionPoint : MonoBehaviour
{
	/// <summary>
	/// The cost of one refill. It is used both for the balance check and for the cost shown in the
	/// description.
	/// </summary>
	private const int USECNT_MAGIC_CRYSTAL	= 10;
	private const string FMT_DESC = "魔水晶{0}個で\nAPを{1}回復しますか？";
	private const string TXT_NOT_ENOUGH_MAGICCRYSTAL = "魔水晶が不足しています。\nショップで購入しますか？";
	private const string TXT_AP_IS_MAX = "APは最大です。";
	private const string DIALOG_TITLE = "AP回復";

	public Text textTitle;
	public Text textDescription;
	public Text textBeforeMagicCrystal;
	public Text textAfterMagicCrystal;
	public Button buttonOK;
	public Button buttonCancel;

	/// <summary>
	/// Both flags are set only in Start. OnOK reads them, and at most one is ever true.
	/// </summary>
	private bool openShop;
	private bool enableExchange;

	// Use this for initialization
	void Start()
	{
		openShop = false;
		enableExchange = false;

		int ap = GameData.Instance._userData.actionPoint;
		int maxap = GameData.Instance._userData.maxActionPoint;
		int apAfter = ap + maxap;
		int magicCrystal = GameData.Instance._userData.magicCrystal;
		int magicCrystalAfter = magicCrystal - USECNT_MAGIC_CRYSTAL;
		// For example, with AP 3 of 50 and 25 crystals the refill text is shown and the after
		// value is 15. With 7 crystals the shop prompt is shown and the after value reads -3 in
		// red. With full AP the after value equals the before value.
		if(ap >= maxap){
			textDescription.text = TXT_AP_IS_MAX;
			magicCrystalAfter = magicCrystal;
		}
		else if(magicCrystal < USECNT_MAGIC_CRYSTAL){
			textDescription.text = TXT_NOT_ENOUGH_MAGICCRYSTAL;
			textAfterMagicCrystal.color = Color.red;
			openShop = true;
		}
		else{
			textDescription.text = string.Format(FMT_DESC,USECNT_MAGIC_CRYSTAL,maxap);
			enableExchange = true;
		}

		textBeforeMagicCrystal.text = magicCrystal.ToString("#,0");
		textAfterMagicCrystal.text = magicCrystalAfter.ToString("#,0");

		// When AP is already full there is nothing to confirm, so OK is hidden and Cancel is moved
		// to the horizontal centre.
		if(!enableExchange && !openShop){
			buttonOK.gameObject.SetActive(false);
			Vector3 posCancel = buttonCancel.transform.localPosition;
			posCancel.x = 0.0f;
			buttonCancel.transform.localPosition = posCancel;
		}
	}

	private void UpdateContents(){
	}

	// Update is called once per frame
	void Update()
	{

	}
	private void Close(){
		MenuPopup.Instance.Close(gameObject);
	}
	public void OnCancel(){
		AudioManager.Instance.PlayCancelSE();

		Close();
	}
	public void OnOK(){
		AudioManager.Instance.PlayButtonSE();

		// The popup closes before the shop opens or the request is sent, so the next screen or
		// dialog is not layered over it.
		Close();

		if(openShop){
			MenuPopup.Instance.ShowShopMagicCrystal();
		}
		else if(enableExchange){
			// The indicator is shown only if the request was sent, and the callback hides it
			// again. Only a failure produces a dialog here.
			if(Client.Instance.RecoverActionPoint(delegate(Client.RESULTTYPE result, Protocol protocol) {
				Indicator.Hide();

				if(result == Client.RESULTTYPE.SUCCESS) {
				}
				else{
					MenuPopup.Instance.ShowAPIErrorDialog(result,protocol);
				}
			})){				
				Indicator.Show(false);
			}
		}
	}
}

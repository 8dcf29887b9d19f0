/*
 * Continue-confirmation popup: Show stores the crystal cost and a callback, and UpdateContent
 * displays the current balance and the balance after paying, shown in red and floored at zero when
 * short. Update refreshes the display whenever the stored balance differs from the user data.
 * OnContinue offers the shop when short, asks the server when a game transaction id exists, or
 * closes directly; closing passes RESULT_CONTINUE or RESULT_RETIRE to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;
using zenlara.protocol;

public class InGameContinueConf : MonoBehaviour {

	private const string FMT_DESC_JP = "魔水晶{0}個を使用して\nコンティニューしますか？";

	public const int RESULT_RETIRE = 0;
	public const int RESULT_CONTINUE = 1;

	public Text textDescription;
	public Text textCurrentMagicCrystal;
	public Text textAfterMagicCrystal;

	Color colorDefaultText;

	int currentMagciCrystal;
	int afterMagciCrystal;
	int useContinueMagicCrystal;

	private MenuPopup.OnFinishDelegate onFinish;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
		if (currentMagciCrystal != GameData.Instance._userData.magicCrystal)
		{
			UpdateContent();
		}
	}

	public void Show(int useContinueMagicCrystal, MenuPopup.OnFinishDelegate onFinish){
		this.useContinueMagicCrystal = useContinueMagicCrystal;
		this.onFinish = onFinish;

		textDescription.text = string.Format(FMT_DESC_JP, useContinueMagicCrystal);
		// The default color is read before UpdateContent may turn the text red, so later refreshes
		// can restore it.
		colorDefaultText = textAfterMagicCrystal.color;

		UpdateContent();
		gameObject.SetActive(true);
	}

	void Close(int ret) {
		MenuPopup.Instance.Close(gameObject);
		this.onFinish(ret);
	}

	void UpdateContent(){
		currentMagciCrystal = GameData.Instance._userData.magicCrystal;
		// Example: 100 crystals and a cost of 30 show 70; 20 crystals show 0 in red instead of
		// -10.
		afterMagciCrystal = currentMagciCrystal - useContinueMagicCrystal;

		textCurrentMagicCrystal.text = currentMagciCrystal.ToString("#,0");

		if (afterMagciCrystal < 0)
		{
			afterMagciCrystal = 0;
			textAfterMagicCrystal.color = Color.red;
		}
		else
		{
			textAfterMagicCrystal.color = colorDefaultText;
		}
		textAfterMagicCrystal.text = afterMagciCrystal.ToString("#,0");
	}

	public void OnContinue(){
		AudioManager.Instance.PlayButtonSE();
		UpdateContent();
		// Recomputed from fresh data rather than using afterMagciCrystal, which has been floored
		// at zero.
		if (currentMagciCrystal - useContinueMagicCrystal < 0){
			MenuPopup.Instance.ShowDialogOKCancel(string.Empty, "魔水晶が不足しています。\nショップに行きますか？", delegate(bool b) {
				if (b){
					MenuPopup.Instance.ShowShopMagicCrystal();
				}
			}, true);
		}
		else
		{
			// A zero transaction id skips the server call and continues locally.
			if (GameData.Instance.gameTransactionId != 0){
				SendContinue();
			} else {
				Close(RESULT_CONTINUE);
			}
		}
	}

	private void SendContinue() {
		if (Client.Instance.ContinueRunGame(GameData.Instance.gameTransactionId, OnResultcontinueRunGame))
		{
			Indicator.Show(false);
		}
	}

	/// <summary>
	/// On failure the error dialog's retry sends the request again; any other choice leaves this
	/// popup open.
	/// </summary>
	private void OnResultcontinueRunGame(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();
		if (result == Client.RESULTTYPE.SUCCESS)
		{
			Close(RESULT_CONTINUE);
		}
		else
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, delegate(int ret) {
				if (ret == DialogNetError.RESULT_RETRY){
					SendContinue();
				}
			});
		}
	}

	public void OnRetire(){
		AudioManager.Instance.PlayCancelSE();
		Close(RESULT_RETIRE);
	}


}

/*
 * Confirms the sale of costumes and sends the sale request. SetData stores the serial-number
 * string, the price and a finish callback, and shows the current magic next to a capped total
 * after the sale. OnOK starts the request through Client. The result callback hides the indicator,
 * then either shows an error while keeping this dialog open, or closes the dialog and reports OK
 * through onFinish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 衣装売却確認.
/// </summary>
public class SynthesisSell_SellComf : MonoBehaviour {
	/// タイトル(日本語).
	private static string TXT_TITLE_JP = "売却確認";
	/// 衣装売却メッセージ(日本語).
	private static string FMT_DESCRIPTION_JP = "魔力 {0:#,0} で\n売却しますか？";
	
	private static string DIALOG_TITLE_JP = "衣装売却";

	public Text textTitle;
	public Text textDescription;
	public Text textMagicBefore;
	public Text textMagicAfter;
	
	/// 表示衣装.
	private string costumeSerialNos;
	/// 衣装価格.
	private int salePrice;
	/// 閉じたときのコールバック：ダイアログの戻り値.
	public MenuPopup.OnFinishDelegate onFinish;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// データを設定
	/// </summary>
	public void SetData(string costumeSerialNos, int salePrice, MenuPopup.OnFinishDelegate onFinish)
	{
		this.costumeSerialNos = costumeSerialNos;
		this.salePrice = salePrice;
		this.onFinish = onFinish;

		// もともと持ってる魔力
		int currentMagic = GameData.Instance._userData.magicPower;
		// 売ったあとの魔力
		int afterMagic = currentMagic + salePrice;
		// Only the displayed total is capped. For example, 99,990,000 + 20,000 = 100,010,000 is
		// shown as 99,999,999.
		if ( afterMagic > 99999999 ){
			// 9999万以上にならないように調整
			afterMagic = 99999999;
		}
		this.textTitle.text = TXT_TITLE_JP;
		this.textMagicBefore.text = currentMagic.ToString ("#,0");
		this.textMagicAfter.text = afterMagic.ToString ("#,0");
		// The "#,0" format inserts group separators, so 12345 is shown as "12,345".
		this.textDescription.text = String.Format(FMT_DESCRIPTION_JP, this.salePrice);
	}

	/// <summary>
	/// ダイアログを閉じます
	/// </summary>
	private void Close()
	{
		MenuPopup.Instance.Close(this.gameObject);
	}
	
	/// <summary>
	/// 押されたボタンの処理
	/// </summary>
	public void OnCancel()
	{
		this.Close();
	}

	/// <summary>
	/// 押されたボタンの処理
	/// </summary>
	public void OnOK()
	{
		// Nothing happens if SetData was never called or no Client exists.
		if(null != this.costumeSerialNos && null != Client.Instance)
		{
			// The indicator is shown only when SellCostume reports that the request was started.
			if(Client.Instance.SellCostume(this.costumeSerialNos, this.OnResultSellCostume))
			{
				Indicator.Show(false);
			}
		}
	}

	/// <summary>
	/// 売却通信の結果を受け取るコールバック
	/// </summary>
	private void OnResultSellCostume(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		// 必要がなくなったインジケーターは隠す
		Indicator.Hide();

		// On failure the dialog stays open, so the user can retry or cancel.
		if(result != Client.RESULTTYPE.SUCCESS)
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		// 一度閉じる
		this.Close();

		// 閉じて戻る時の処理
		this.onFinish((int)MenuPopup.RESULT.OK);
	}
}

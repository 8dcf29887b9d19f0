/*
 * Confirms a costume synthesis and sends the synthesis request. SetData stores the base serial
 * number, the materials and a callback, and shows the costume name and the magic values exactly as
 * passed. OnOK joins the material serial numbers and calls Client.ConflateCostume. The result
 * callback always closes the dialog, then shows an error or passes the evolve outcome to the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 衣装合成確認.
/// </summary>
public class SynthesisSell_SynComf : MonoBehaviour {
	/// 衣装売却メッセージ(日本語).
	private static string FMT_DESC_JP = "{0}を\n合成しますか？";

	public Text textDescription;
	public Text textMagicCurrent;
	public Text textMagicAfter;

	/// 主体衣装：シリアルナンバー.
	private long costumeSerialNo;
	///	材料衣装リスト.
	private userCostume[] materialList;
	/// 合成後の処理.
	private Action<bool, int> callBack;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// データを設定
	/// </summary>
	public void SetData(userCostume costume, userCostume[] materialList, int magicCurrent, int magicAfter, Action<bool, int> callBack)
	{
		this.costumeSerialNo = costume.costumeSerialNo;
		this.materialList = materialList;
		this.callBack = callBack;

		string costumeName = "<N/A>";
		// If the master lookup finds nothing, the label shows "<N/A>" in place of the name.
		mstCostume data = MasterData.Instance.mstCostumeList.FindById( costume.costumeId );
		if(null != data)
		{
			costumeName = data.costumeName;
		}

		this.textDescription.text = String.Format(FMT_DESC_JP, costumeName);
		// Unlike the sell dialog, no cap is applied here; both numbers are shown as given.
		this.textMagicCurrent.text = magicCurrent.ToString ("#,0");
		this.textMagicAfter.text = magicAfter.ToString ("#,0");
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
		AudioManager.Instance.PlayCancelSE();
		this.Close();
	}
	
	/// <summary>
	/// 押されたボタンの処理
	/// </summary>
	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		if(null != Client.Instance)
		{
			// 通信で使う文字列を取り出す
			string materialSerialNos = string.Empty;
			// Serial numbers are joined with "|": materials 101, 205 and 309 give "101|205|309",
			// and an empty list gives an empty string.
			for(int i=0; i<materialList.Length; ++i)
			{
				materialSerialNos += (i>0 ? "|" : string.Empty) + this.materialList[i].costumeSerialNo;
			}
			if(Client.Instance.ConflateCostume(this.costumeSerialNo, materialSerialNos, this.OnResultConflateCostume))
			{
				Indicator.Show(false);
			}
		}
	}

	/// <summary>
	/// 合成通信の結果を受け取るコールバック
	/// </summary>
	private void OnResultConflateCostume(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
	{
		// 必要がなくなったインジケーターは隠す
		Indicator.Hide();

		// 一度閉じる
		this.Close();

		// 結果をチェック
		if(result != Client.RESULTTYPE.SUCCESS)
		{
			// The dialog is already closed at this point, so failure leaves only the error dialog
			// on screen.
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
			return;
		}

		// 閉じて戻る時の処理
		if(null != callBack){
			// On success the protocol is cast to conflateCostume to read isEvolve and the evolved
			// costume ID; a null callback skips this step.
			callBack(((zenlara.protocol.conflateCostume)protocol).isEvolve, ((zenlara.protocol.conflateCostume)protocol).evloveCostumeId);
		}
	}
}

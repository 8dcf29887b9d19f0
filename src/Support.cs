/*
 * Composes a support email and hands it to a mail helper along with the configured support
 * address. The selected toggle in InquiryType supplies an inquiry category, and the needReply
 * toggle supplies a reply choice. The body also carries the user ID, the device model, the OS and
 * the system language. OnClose plays the cancel sound and closes this popup through MenuPopup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 問い合わせ.
/// </summary>
public class Support : MonoBehaviour {

	/// 改行文字列.
	private const string NEW_LINE_STRING = "\n";
	/// お問い合わせ注意文(日本語).
	private const string CAUTION_STATEMENT_JP = "※以下は削除しないで下さい \n";
	/// 表題(日本語).
	private const string SUPPORT_MAIL_TITLE_JP = "レッドクイーン【お問い合わせ】";


	public ToggleGroup InquiryType;
	public Toggle needReply;

	/// お問い合わせ種別
	private int inquiryType;

	// Use this for initialization
	void Start () {
		// Each time the popup starts, the reply toggle is reset to off.
		needReply.isOn = false;
		inquiryType = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 閉じるボタンが押された時
	/// </summary>
	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(this.gameObject);
	}
	
	/// <summary>
	/// 送るボタンが押された時
	/// </summary>
	public void OnSend()
	{
		string support_mail_title 	= SUPPORT_MAIL_TITLE_JP;			// 題名
		string inquiryTypeString 	= "不明";							// お問い合わせ種別
		int inquiryType_temp 		= 0;								// お問い合わせが、どのToggleかを記録する。

		// The first active toggle that is on decides the category, and its GameObject name is
		// parsed as an integer, so the names must be numeric or int.Parse throws; with no active
		// toggle, or a number outside 1–4, the type stays "不明".
		foreach (var oneChild in InquiryType.ActiveToggles ())   
		{   
			if(oneChild.isOn == true)
			{
				inquiryType_temp 	= int.Parse(oneChild.name);
				break;
			}
		}
		
		switch(inquiryType_temp) {
		case 1:
			inquiryTypeString 	= "ご意見・ご要望";
			break;
		case 2:
			inquiryTypeString 	= "ゲーム進行に関する不具合・お問い合わせ";
			break;
		case 3:
			inquiryTypeString 	= "課金に関する不具合・お問い合わせ";
			break;
		case 4:
			inquiryTypeString 	= "その他のお問い合わせ";
			break;
		}
		
		string deviceModel 			= SystemInfo.deviceModel;								// デバイス
		string deviceOperatingSystem= SystemInfo.operatingSystem;							// OS
		// The enum name is used as text, for example "Japanese".
		string deviceSystemLanguage = Application.systemLanguage.ToString();				// システムの言語
		
		//本文を作成します
		string support_honbun = string.Empty;
		// The body starts with two empty lines, then the notice line and another newline, before
		// the fixed information block.
		support_honbun       += NEW_LINE_STRING + NEW_LINE_STRING + CAUTION_STATEMENT_JP + NEW_LINE_STRING;
		support_honbun       += "ユーザーID："  +GameData.Instance.userId.ToString() +NEW_LINE_STRING;
		support_honbun       += "お問い合わせ種別："+inquiryTypeString +NEW_LINE_STRING;
		// A toggle that is on writes "不要" and a toggle that is off writes "必要".
		support_honbun       += "返信："+(needReply.isOn==true?"不要":"必要") +NEW_LINE_STRING;
		support_honbun       += "Device   : " +deviceModel +NEW_LINE_STRING;
		support_honbun       += "OS       : " +deviceOperatingSystem +NEW_LINE_STRING;
		support_honbun       += "Language : " +deviceSystemLanguage +NEW_LINE_STRING;
		
		//開きます
		zenlara.Utility.OpenMailer(ConstDefine.SUPPORT_MAILADDRESS, support_mail_title, support_honbun);
	}
}

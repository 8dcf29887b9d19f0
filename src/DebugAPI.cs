/*
 * Debug screen that sends one chosen game-server API request and shows both the request and the
 * reply. Start fills a server dropdown from ServerList and an API dropdown from APIList, and
 * OnServerSelect and OnAPISelect store the choices in servername and api. OnRequest builds the URL
 * and JSON body from those choices and posts them through WWWKit.WWWClient, whose callbacks go to
 * OnDone, OnFail or OnDisposed. OnDone has the protocol that sent the request parse the reply,
 * writes a dump log and refreshes the device key and user id labels from GameData.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using zenlara;
using zenlara.protocol;

///
/// API接続デバッグ機能
///
public class DebugAPI : MonoBehaviour
{
	//--------------------------------------------------------------------------
	//  インスペクタ設定項目
	//--------------------------------------------------------------------------
	public Text				deviceKey;
	public Text				userId;
	public Text				request;
	public Text				result;

	public Dropdown			ServerSelect;
	/// <summary>
	/// Each entry becomes a server dropdown option and is used as the host part of the request URL,
	/// optionally with a port after a colon; the first entry is the default until another is
	/// picked, and null or empty entries are left out of the dropdown.
	/// </summary>
	public string[]			ServerList = { "203.0.113.10",  // 本番サーバ
										   "192.168.100.21:8080" // 開発用サーバ
											};
	public Dropdown			APISelect;
	//--------------------------------------------------------------------------
	//  ローカルメンバ
	//--------------------------------------------------------------------------
	private string			servername;
	private string			url;
	private zenlara.protocol.Protocol api;

	/// <summary>
	/// Start adds every entry to the dropdown in this order with no filtering, so a dropdown
	/// position is also an index into this array, which OnAPISelect relies on. Each entry is one
	/// instance reused for every request of that API.
	/// </summary>
	private zenlara.protocol.Protocol[] APIList = {
		new zenlara.protocol.getMasterData(),				//#01    マスターデータ取得API
		new zenlara.protocol.login(),						//#02    ログインAPI
		new zenlara.protocol.createDeviceKey(),			//#03    デバイスキー登録API
		new zenlara.protocol.timeProc(),					//#04    時刻更新API
		new zenlara.protocol.transferGameData(),			//#05    ゲームデータ引継APIAPI
		new zenlara.protocol.createUser(),					//#06    ユーザ登録API
		new zenlara.protocol.changeName(),					//#07    ユーザ名変更API
		new zenlara.protocol.registerAccount(),			//#08    アカウント連携登録API
		new zenlara.protocol.changePassword(),				//#09    パスワード変更API
		new zenlara.protocol.recoverActionPoint(),			//#10    体力回復API
		new zenlara.protocol.conflateCostume(),			//#11    装備品統合API
		new zenlara.protocol.sellCostume(),				//#12    装備品売却API
		new zenlara.protocol.protectCostume(),				//#13    装備品保護API
		new zenlara.protocol.changeCharacter(),			//#14    キャラクタC装解除API
		new zenlara.protocol.buyCharacter(),				//#15    キャラクタ購入API
		new zenlara.protocol.levelUpCharacter(),			//#16    キャラクタ強化API
		new zenlara.protocol.putOnCostume(),				//#17    装備品装着API
		new zenlara.protocol.gacha(),						//#18    ガチャ実行API
		new zenlara.protocol.getStagePartnerInfo(),		//#19    ステージパートナー情報取得API
		new zenlara.protocol.beginRunGame(),				//#20    ゲーム開始API
		new zenlara.protocol.declarePurchase(),			//#21    課金購入申請API
		new zenlara.protocol.cancelPurchase(),				//#22    課金購入申請取消API
		new zenlara.protocol.purchase(),					//#23    課金購入実行API
		new zenlara.protocol.buyCrystal(),					//#24    クリスタル購入API
		new zenlara.protocol.getFriendInfo(),				//#25    フレンド情報API
		new zenlara.protocol.searchFriend(),				//#26    フレンド検索API
		new zenlara.protocol.applyFriend(),				//#27    フレンド申請API
		new zenlara.protocol.replyFriend(),				//#28    フレンド申請回答API
		new zenlara.protocol.breakFriend(),				//#29    フレンド解除API
		new zenlara.protocol.sendFriendMail(),				//#30    フレンドメール送信API
		new zenlara.protocol.operateFriendMail(),			//#31    フレンドメール操作API
		new zenlara.protocol.getMissionInfo(),				//#32    ミッション情報取得API
		new zenlara.protocol.receiveMissionReward(),       //#33    ミッション報酬受取API
		new zenlara.protocol.getPresentBoxInfo(),			//#34    プレゼントBOX情報API
		new zenlara.protocol.receivePresentBox(),			//#35    プレゼントBOX受取API
		new zenlara.protocol.getAuctionInfo(),				//#36    オークション一覧取得API
		new zenlara.protocol.getAuctionWinHistory(),	    //#37    落札履歴取得API
		new zenlara.protocol.putAuction(),					//#38    オークション出品API
		new zenlara.protocol.cancelPutAuction(),			//#39    オークション出品取消API
		new zenlara.protocol.bidAuction(),					//#40    オークション入札API
		new zenlara.protocol.resetNewFlg(),				//#41    各種情報新着フラグ解除API
	};

	//--------------------------------------------------------------------------
	//  処理部
	//--------------------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		deviceKey.text = "deviceKey : " + GameData.Instance.deviceKey;
		userId.text    = "userId : "    + GameData.Instance.userId;
		request.text   = "initialized\n";
		result.text    = "initialized\n";
		servername = ServerList[0];
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		for ( int i = 0; i < ServerList.Length; ++i ){
			if ( ServerList[i] != null && ServerList[i].Length > 0 ){ 
				options.Add( new Dropdown.OptionData(ServerList[i]) );
			}
		}
		ServerSelect.options = options;

		api = APIList[0];
		options = new List<Dropdown.OptionData>();
		for ( int i = 0; i < APIList.Length; ++i ){
			options.Add( new Dropdown.OptionData( APIList[i].name ) );
		}
		APISelect.options = options;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnRequest()
	{
		url = "https://" + servername + "/rqn/" + api.name + ".rqn";
		request.text = url;
		result.text = string.Empty;

		string requestString = string.Empty;
		if ( api != null ){
			api.Create();
			requestString = api.joRequest.ToString();
			request.text += "\n\n" + FormatJsonString(requestString);
		}

		byte[] eb = System.Text.Encoding.UTF8.GetBytes( requestString );
		string eb64 = System.Convert.ToBase64String(eb);

		WWWKit.WWWClient www = new WWWKit.WWWClient( this, url );
		www.AddHeader("content-type", "application/json" );
		www.setEntity(eb);
		www.Timeout = 5.0f;
		// Copied into a local so that the reply is parsed by the instance that built this request,
		// even if the API dropdown reassigns the field before the reply arrives.
		zenlara.protocol.Protocol sent = api;
		www.OnDone		= delegate( WWW w ){ OnDone( w, sent ); };
		// OnFail and OnDisposed append to result, which was emptied above, so after a failed
		// request only their message shows there.
		www.OnFail		= OnFail;
		www.OnDisposed	= OnDisposed;
		www.Request();
	}

	private void OnDisposed()
	{
		result.text += "WWW timeout";
	}

	private void OnFail( WWW www )
	{
		result.text += "WWW error [ " + www.error + " ]";
	}

	/// <summary>
	/// Each assignment to result.text replaces the one before it, so only the output written after
	/// the "PARSE JSON" header stays visible. DebugString collects URL, request and result for the
	/// log file. api is the protocol that sent the request, whatever the dropdown shows now.
	/// </summary>
	private void OnDone( WWW www, zenlara.protocol.Protocol api )
	{
		string DebugString = url;
		result.text = "=== WWW RAW TEXT ===\n";
		result.text = www.text + "\n\n";
		DebugString += "\n\n==============  REQUST =================\n\n";
		DebugString += api.joRequest.ToString();

		// Parse failures are caught by the inner try, so they do not skip the log write: if
		// JSONObject.Create or api.Parse throws, the message goes into DebugString and SaveLog
		// still runs. The outer catch handles failures from FormatJsonString and SaveLog.
		try{
			string t = www.text;
			result.text += FormatJsonString(t) + "\n\n";
			try{
				result.text = "=== PARSE JSON ===\n\n";
				JSONObject json = JSONObject.Create(t);
				DebugString += "\n\n==============  RESULT =================\n\n";
				DebugString += json.ToString();
				// Parse returning true means the protocol accepted the reply, and its ToString
				// summary is shown; otherwise the parsed JSON is shown as is, so its shape can be
				// read.
				if ( api.Parse( json ) ){
					result.text += api.ToString();
				}else{
					result.text += "JSON Parse Error!!!!\n";
					result.text += json.ToString() + "\n\n";
				}
			}catch (Exception e)
			{ 
				string debug = "JSON Parse Error!!!! [" + e.ToString() + "]\n";
				DebugString += debug;
				result.text += debug;
			}
			// Each reply gets its own dump file, named from the local time to the second in
			// year_month_day_hour_minute_second order.
			zenlara.Utility.SaveLog ("APITEST_DUMP_" + System.DateTime.Now.ToString ("yyyy_MM_dd_HH_mm_ss")+".txt", DebugString );
		}catch (Exception e){
			result.text += "BASE64 Parse Error!!!! [" + e.ToString() + "]\n";
		}

		// Refreshed after every reply so the labels show GameData's values as they are once the
		// reply has been handled.
		deviceKey.text = "deviceKey : " + GameData.Instance.deviceKey;
		userId.text    = "userId : "    + GameData.Instance.userId;
	}

	private void ParseJson( JSONObject json )
	{
		foreach (string key in json.keys) {
			switch( json[key].type ){
			case JSONObject.Type.ARRAY:
				result.text += key + " : [\n";
				for ( int i = 0; i < json[key].Count; ++i ){
					result.text += "  " + json[key][i].ToString() + "\n";
				}
				result.text += "]\n";
				break;
			case JSONObject.Type.OBJECT:
				ParseJson(json[key]);
				break;
			default:
				result.text += key + " = " + json[key] + "\n";
				break;
			}
		}
	}

	/// <summary>
	/// Adds a line break after each { and [, before each } and ], and after each comma, with no
	/// indentation. Example: {"a":[1,2]} becomes the six lines { / "a":[ / 1, / 2 / ] / }.
	/// </summary>
	private string FormatJsonString( string str )
	{
		string dst = string.Copy( str );
		dst = dst.Replace("{", "{\n" );
		dst = dst.Replace("}", "\n}" );
		dst = dst.Replace("[", "[\n" );
		dst = dst.Replace("]", "\n]" );
		dst = dst.Replace(",", ",\n" );
		return dst;
	}
	public void OnServerSelect( int idx )
	{
		// Reads the option text rather than ServerList[idx] because Start can leave out empty
		// entries, which would shift positions.
		servername = ServerSelect.options[idx].text;
	}
	public void OnAPISelect( int idx )
	{
		api = APIList[idx];
	}
}

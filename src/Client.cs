/*
 * Funnels server API calls through one queue and handles one request at a time. Each public
 * wrapper builds a protocol object, and RequestAPI enqueues it with a result callback. Update
 * starts the next queued request only when none is in flight, sending the protocol's JSON as a
 * Base64 body over HTTPS. The WWWClient callbacks only record the outcome in wwwResult. The next
 * Update consumes that outcome, decodes and parses the reply into the same protocol object, and
 * reports a RESULTTYPE to the caller. While the login fields are filled, Update also queues a
 * timeProc request whenever TimeprocSec passes without a new request being queued.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// REST API クライアント.
/// </summary>
public class Client : MonoBehaviour
{
    ///////////////////////////////////////////////////////
    //  変数宣言
    ///////////////////////////////////////////////////////
    //
    // 定数
    private const string APIEXTENSION = ".syvolia";               // API拡張子
    /// <summary>
    /// Sent as the content-type header of every request, although the body itself is the Base64
    /// text of the JSON.
    /// </summary>
    private const string CONTENT_TYPE = "application/json";

    // リスト・プロパティ
    [Header("DEBUG :")][SerializeField]
    private bool SaveLog = false;                          // ログセーブ実行中フラグ
    private string log;                                     // SD書き込み用ログバッファ
    /// <summary>
    /// NonSerialized, so no Inspector value is kept and the field always starts from its
    /// initializer. It supplies the host and the first path part, and RequestWWW puts the https
    /// scheme in front. Code may still reassign it at run time, and later requests use the new
    /// value.
    /// </summary>
    [System.NonSerialized][Header("URL :")]
    public string serverURL  = "203.0.113.10/syvolia";

    /// <summary>
    /// Handed to each WWWClient as its Timeout when the request is built, so a change affects only
    /// requests sent afterwards.
    /// </summary>
    [SerializeField][Header("SETTING :")]
    private float TimeoutSec =  10.0f; // リクエストタイムアウト時間
    /// <summary>
    /// Idle period before Update queues a timeProc request. Every RequestAPI call sets timeprocWait
    /// back to this value, so any queued request postpones the next timeProc.
    /// </summary>
    [SerializeField]
    private float TimeprocSec = 30.0f;  // タイムプロセステーブル

    /// <summary>
    /// First-in, first-out list of requests not yet sent. It is created in Awake, so before Awake
    /// has run RequestAPI returns false and Update skips dequeuing.
    /// </summary>
    Queue<API> queueAPI;
    /// <summary>
    /// The single request in flight. While it is non-null, Update dequeues nothing; it is cleared
    /// only when its result is handled.
    /// </summary>
    API currentAPI;

    /// <summary>
    /// Countdown in seconds. It starts at zero, so the first Update that sees isLogin true queues a
    /// timeProc at once.
    /// </summary>
    float timeprocWait = 0.0f;
    /// <summary>
    /// Handoff slot between the WWW callbacks and Update. It holds one result, which matches the
    /// single request that can be in flight.
    /// </summary>
    WWWResult wwwResult;

    /// <summary>
    /// Set by the first Client to run Awake; every later Client destroys itself instead.
    /// </summary>
    static Client _instance = null;

    /// <summary>
    /// インスタンス取得
    /// </summary>
    public static Client Instance
    {
        // Returns null until some Client has run Awake.
        get { return _instance; }
    }

    //////////////////////////////////////////////////////////
    // 関数
    //////////////////////////////////////////////////////////
    /// <summary>
    /// クライアント初期化
    /// </summary>
    void Awake()
    {
        //既にインスタンスが作成済みなら、自身を削除
        if (_instance != null)
        {
            // A duplicate removes its whole GameObject and returns before touching _instance or
            // creating a queue, so the first Client remains the only working one.
            DestroyImmediate(transform.gameObject);
            return;
        }

        _instance = this;

        // Created only for the surviving instance, which is why every use of queueAPI checks it
        // for null.
        queueAPI = new Queue<API>();
    }

    void Update(){
        // Sending waits while a request is in flight, so requests reach the server one after
        // another in the order they were queued.
        if (currentAPI == null && queueAPI != null) {
            if( queueAPI.Count > 0 ){
                // Example: two wrappers called in the same frame. The first is dequeued here; the
                // second stays queued until the first result is handled, which is at least one
                // frame later.
                currentAPI = queueAPI.Dequeue();

                if( currentAPI != null ){
                    // The protocol name selects the URL path. The request JSON is turned into a
                    // string now, at send time, not when the request was queued.
                    RequestWWW( currentAPI.protocol.name, currentAPI.protocol.joRequest.ToString() );
                }
            }
        }

        if(isLogin())
        {
            // The timer runs only while isLogin holds, so it pauses while the credentials are
            // incomplete.
            timeprocWait -= Time.deltaTime;
            // Example: TimeprocSec 30 and a request queued at 100 s with nothing else queued
            // afterwards; the timer reaches zero at about 130 s. If TimeProc queues nothing,
            // timeprocWait stays at or below zero, and TimeProc is tried again on every frame.
            if ( timeprocWait <= 0.0f )
            {
                TimeProc();
            }
        }

        if (wwwResult != null)
        {
            // The slot is copied and cleared before dispatch, so a result written while the
            // callbacks run stays in wwwResult for the next frame instead of being wiped.
            WWWResult temp = wwwResult;
            wwwResult = null;

            switch(temp.result)
            {
            case WWWResult.RESULT.DONE:
            {
                API api = currentAPI;
                // currentAPI is cleared before the callback runs, so the callback can queue a
                // follow-up request that the next Update sends.
                currentAPI = null;
                Debug.Log("Client.OnDone API = " + (api != null ? api.protocol.name : "NULL"));
                // Parse fills the protocol object from the reply. A false result, whether from
                // invalid Base64 or JSON or from the protocol rejecting the data, is reported as
                // API_FIALED.
                if( Parse( api.protocol, temp.www ) )
                {
                    // onResult is null for timeProc requests, hence the check on every dispatch.
                    if( api.onResult != null ) api.onResult(Client.RESULTTYPE.SUCCESS, api.protocol);
                }
                else
                {
                    if( api.onResult != null ) api.onResult(Client.RESULTTYPE.API_FIALED, api.protocol);
                }

            }
            break;

            case WWWResult.RESULT.FAIL:
            {
                // The reply is not parsed on failure; the caller gets WWW_FAILED and the untouched
                // protocol.
                Debug.Log("Client.OnFail" + temp.www.error);
                API api = currentAPI;
                currentAPI = null;
                if( api.onResult != null ) api.onResult(Client.RESULTTYPE.WWW_FAILED, api.protocol);
            }
            break;

            case WWWResult.RESULT.DISPOSE: 
            {
                API api = currentAPI;
                currentAPI = null;
                Debug.Log("Client.OnDisposed " + api.protocol.name);
                if( api.onResult != null ) api.onResult(Client.RESULTTYPE.WWW_TIMEOUT, api.protocol);
            }
            break;
            }
        }
    }
	
    /// <summary>
    /// True only when deviceKey, userId and token are all non-null with at least 5 characters each.
    /// Example: a token of 4 characters makes this false. It gates the timeProc timer and most
    /// request wrappers.
    /// </summary>
    public bool isLogin(){
        if( GameData.Instance.deviceKey == null || GameData.Instance.deviceKey.Length < 5 ){
            return false;
        }

        if( GameData.Instance.userId == null || GameData.Instance.userId.Length < 5 ){
            return false;
        }

        if( GameData.Instance.token == null || GameData.Instance.token.Length < 5 ){
            return false;
        }

        return true;
    }

    /// <summary>
    /// リクエスト
    /// </summary>
    private class API
    {
        /// <summary>
        /// The parameterless constructor is private, so every API is built with its protocol and
        /// its callback, which may be null.
        /// </summary>
        private API(){}
        public API( zenlara.protocol.Protocol protocol, OnResultDelegate onResult ){
            this.protocol = protocol;
            this.onResult = onResult;
        }
        public zenlara.protocol.Protocol protocol;
        public OnResultDelegate onResult;
    };
	
    /// <summary>
    /// リクエスト
    /// </summary>
    private bool RequestAPI(zenlara.protocol.Protocol protocol, OnResultDelegate onResult)
    {
        // The reset happens before the queue check, so even a call that returns false postpones
        // timeProc.
        timeprocWait = TimeprocSec;

        if( queueAPI != null ){
            API api = new API( protocol, onResult );
            queueAPI.Enqueue(api);

            // True means only that the request was queued. The server outcome arrives later
            // through onResult, from Update.
            return true;
        }
        return false;
	}
	
    /// <summary>
    /// WWW経由でリクエスト
    /// </summary>
    /// <param name="api">APIタイプ</param>
    /// <param name="req">リクエスト用JSON</param>
    private bool RequestWWW(string api, string req)
	{
        // The path is serverURL, a fixed segment, the protocol name, then APIEXTENSION.
        string url = "https://" + serverURL + "/syvolia/" + api + APIEXTENSION;

        try
        {
            // A new WWWClient is built for each request and handed this component.
            WWWKit.WWWClient client = new WWWKit.WWWClient( this, url);
            
            // JSONリクエストフォームへ変更
            client.AddHeader( "content-type", CONTENT_TYPE );
            
            byte[] reqByte = System.Text.Encoding.UTF8.GetBytes(req);
            // The JSON is sent as UTF-8 bytes in Base64. Example: the request "{}" becomes the
            // bytes 0x7B 0x7D and is sent as "e30=".
            string reqStr = System.Convert.ToBase64String(reqByte);
            
            client.setEntity(reqStr);
            
            // タイムアウト時間管理
            client.Timeout = TimeoutSec;

            // WWWコールバック登録
            client.OnDone = new WWWKit.WWWClient.FinishedDelegate(this.OnDone);
            // These three handlers only store a WWWResult; the real handling happens in the next
            // Update, in this component's own frame loop.
            client.OnFail = new WWWKit.WWWClient.FinishedDelegate(this.OnFail);
            client.OnDisposed = new WWWKit.WWWClient.DisposedDelegate(this.OnDisposed);
            
            // Registered handlers and the timeout must be set before this call, since the request
            // starts here.
            client.Request();
        } 
        catch (System.Exception e)
        {
            // エラー時
            Debug.Log(e.ToString());
            // An exception while building or starting the request is logged and reported as false.
            return false;
        }
        
        return true;
    }

    void OnDisposed()
    {
        // No WWW object exists in this case, so www stays null; the DISPOSE branch of Update never
        // reads it.
        wwwResult = new WWWResult (WWWResult.RESULT.DISPOSE, null);
    }
	
    /// <summary>
    /// WWW受信失敗時
    /// </summary>
    /// <param name="www">送信元情報</param>
    void OnFail(WWW www)
	{
        // The WWW is kept so Update can log its error text.
        wwwResult = new WWWResult (WWWResult.RESULT.FAIL, www);
	}

    /// <summary>
    /// WWW受信完了
    /// </summary>
    /// <param name="www">送信元情報</param>
    void OnDone(WWW www)
    {
        // The WWW is kept so Update can parse its body.
        wwwResult = new WWWResult (WWWResult.RESULT.DONE, www);
    }
	
    /// <summary>
    /// 受信データのパース
    /// </summary>
    /// <param name="www">送信元情報</param>
    bool Parse(zenlara.protocol.Protocol api, WWW www)
	{
        try
        {
            // BASE64デコード
            byte[] bin = System.Convert.FromBase64String(www.text);
            // The reply is expected in the same form as the request: Base64 text of UTF-8 JSON.
            string result = System.Text.Encoding.UTF8.GetString(bin);
            
            try
            {
                // The protocol's own Parse decides whether the reply is accepted, and it fills the
                // protocol object that the callback later receives.
                return api.Parse(JSONObject.Create(result, -2, false, false));
            }// JSON.parse内
            catch (System.Exception)
            {
                // An exception from the JSON builder or the protocol's Parse becomes false and is
                // not rethrown.
                return false;
            }
        }
        catch (System.Exception)
        {
            // BASE64パース失敗時
            return false;
        }
    }



    //-----------------------------------------
    // API実装
    //-----------------------------------------
    public bool TimeProc()
    {
        // TimeProc also checks login because it is public and can be called directly. It passes no
        // callback, so its outcome appears only in the log.
        if(isLogin())
        {
            zenlara.protocol.timeProc protocol = new zenlara.protocol.timeProc ();
            if (protocol.Create ())
            {
                return RequestAPI (protocol, null);
            }
        }
        return false;
    }

    /// <summary>
    /// Update maps each outcome to one value: SUCCESS when Parse returns true, API_FIALED when it
    /// returns false, WWW_FAILED on OnFail, and WWW_TIMEOUT on OnDisposed.
    /// </summary>
    public enum RESULTTYPE
    {
        SUCCESS,
        API_FIALED,
        WWW_FAILED,
        WWW_TIMEOUT,
    };

    /// <summary>
    /// Receives the same protocol instance that was queued; after SUCCESS it holds the parsed
    /// reply.
    /// </summary>
    public delegate void OnResultDelegate(RESULTTYPE result, zenlara.protocol.Protocol protocol);

    /// <summary>
    /// This wrapper, CreateUser, Login and TransferGameData do not check isLogin, so they can run
    /// while the credentials are incomplete.
    /// </summary>
    public bool CreateDeviceKey(OnResultDelegate OnResult)
    {
        zenlara.protocol.createDeviceKey protocol = new zenlara.protocol.createDeviceKey ();
        if (protocol.Create ())
        {
            return RequestAPI (protocol, OnResult);
        }
        return false;
    }

    public bool CreateUser(string playerName, int langType, OnResultDelegate OnResult)
    {
        zenlara.protocol.createUser protocol = new zenlara.protocol.createUser ();
        // False when Create rejects the name or language; nothing is queued in that case.
        if (protocol.Create (playerName, langType))
        {
            return RequestAPI (protocol, OnResult);
        }
        return false;
    }

    public bool Login(OnResultDelegate OnResult)
    {
        zenlara.protocol.login protocol = new zenlara.protocol.login ();
        if (protocol.Create ())
        {
            return RequestAPI (protocol, OnResult);
        }
        return false;
    }

    /// <summary>
    /// This wrapper and most of those below share one pattern: false when isLogin fails or Create
    /// rejects the arguments, otherwise the result of RequestAPI.
    /// </summary>
    public bool GetPresentBoxInfo(OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.getPresentBoxInfo protocol = new zenlara.protocol.getPresentBoxInfo();
            if (protocol.Create ())
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// isBulk and presentSeq are handed unchanged to the protocol, which decides how they are sent.
    /// </summary>
    public bool ReceivePresentBox(bool isBulk, long presentSeq, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.receivePresentBox protocol = new zenlara.protocol.receivePresentBox();
            if ( protocol != null && protocol.Create(isBulk, presentSeq) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool BuyCrystal(int goodsId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.buyCrystal protocol = new zenlara.protocol.buyCrystal();
            if ( protocol != null && protocol.Create(goodsId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool GetMissionInfo(OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.getMissionInfo protocol = new zenlara.protocol.getMissionInfo();
            if ( protocol != null && protocol.Create() )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ReceiveMissionReward(long missionSeq, int missionId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.receiveMissionReward protocol = new zenlara.protocol.receiveMissionReward();
            if ( protocol != null && protocol.Create(missionSeq, missionId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool RecoverActionPoint(OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.recoverActionPoint protocol = new zenlara.protocol.recoverActionPoint();
            if ( protocol != null && protocol.Create() )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// Requires isLogin, unlike TransferGameData, which takes similar credentials without that
    /// check.
    /// </summary>
    public bool RegisterAccount(string mailAddress, string password, int questionId, string answer, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.registerAccount protocol = new zenlara.protocol.registerAccount();
            if ( protocol != null && protocol.Create(mailAddress, password, questionId, answer) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ChangePassword(string oldPassword, string newPassword, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.changePassword protocol = new zenlara.protocol.changePassword();
            if ( protocol != null && protocol.Create(oldPassword, newPassword) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// Has no login check, unlike RegisterAccount and ChangePassword.
    /// </summary>
    public bool TransferGameData(string deviceName, string mailAddress, string password, OnResultDelegate OnResult)
    {
        zenlara.protocol.transferGameData protocol = new zenlara.protocol.transferGameData();
        if ( protocol != null && protocol.Create(deviceName, mailAddress, password) )
        {
            return RequestAPI (protocol, OnResult);
        }
        return false;
    }

    public bool ChangeName(string playerName, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.changeName protocol = new zenlara.protocol.changeName();
            if ( protocol != null && protocol.Create(playerName) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ChangeCharacter(long characterSerialNo, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.changeCharacter protocol = new zenlara.protocol.changeCharacter();
            if ( protocol != null && protocol.Create(characterSerialNo) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool LevelUpCharacter(long characterSerialNo, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.levelUpCharacter protocol = new zenlara.protocol.levelUpCharacter();
            if ( protocol != null && protocol.Create(characterSerialNo) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool BuyCharacter(int characterId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.buyCharacter protocol = new zenlara.protocol.buyCharacter();
            if ( protocol != null && protocol.Create(characterId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool PutOnCostume(long characterSerialNo, long costumeSerialNo, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.putOnCostume protocol = new zenlara.protocol.putOnCostume();
            if ( protocol != null && protocol.Create(characterSerialNo, costumeSerialNo) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ProtectCostume(bool isProtect, long costumeSerialNo, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.protectCostume protocol = new zenlara.protocol.protectCostume();
            if ( protocol != null && protocol.Create(isProtect, costumeSerialNo) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// The serial numbers arrive as one string; any splitting or format rules are up to the
    /// protocol's Create.
    /// </summary>
    public bool SellCostume(string costumeSerialNos, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.sellCostume protocol = new zenlara.protocol.sellCostume();
            if ( protocol != null && protocol.Create(costumeSerialNos) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// The target is a single serial number, while the materials are one string, as in SellCostume.
    /// </summary>
    public bool ConflateCostume(long costumeSerialNo, string materialSerialNos, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.conflateCostume protocol = new zenlara.protocol.conflateCostume();
            if ( protocol != null && protocol.Create(costumeSerialNo, materialSerialNos) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool GetFriendInfo(OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.getFriendInfo protocol = new zenlara.protocol.getFriendInfo();
            if ( protocol != null && protocol.Create() )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool SearchFriend(string targetUserId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.searchFriend protocol = new zenlara.protocol.searchFriend();
            if ( protocol != null && protocol.Create(targetUserId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ReplyFriend(string targetUserId, bool isAccept, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.replyFriend protocol = new zenlara.protocol.replyFriend();
            if ( protocol != null && protocol.Create(targetUserId, isAccept) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool BreakFriend(string targetUserId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.breakFriend protocol = new zenlara.protocol.breakFriend();
            if ( protocol != null && protocol.Create(targetUserId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool SendFriendMail(string targetUserId, string title, string body, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.sendFriendMail protocol = new zenlara.protocol.sendFriendMail();
            if ( protocol != null && protocol.Create(targetUserId, title, body) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ApplyFriend(string targetUserId, string screenType, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.applyFriend protocol = new zenlara.protocol.applyFriend();
            if ( protocol != null && protocol.Create(targetUserId, screenType) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// The operation kind is an enum declared by the protocol class and is passed through
    /// unchanged.
    /// </summary>
    public bool OperateFriendMail(zenlara.protocol.operateFriendMail.OPERATETYPE operateType, long mailSeq, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.operateFriendMail protocol = new zenlara.protocol.operateFriendMail();
            if ( protocol != null && protocol.Create(operateType, mailSeq) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool Gacha(int gachaId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.gacha protocol = new zenlara.protocol.gacha();
            if ( protocol != null && protocol.Create(gachaId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool GetAuctionInfo(OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.getAuctionInfo protocol = new zenlara.protocol.getAuctionInfo();
            if ( protocol != null && protocol.Create() )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool GetAuctionWinHistory(int costumeId, int plusType, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.getAuctionWinHistory protocol = new zenlara.protocol.getAuctionWinHistory();
            if ( protocol != null && protocol.Create(costumeId, plusType) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool BidAuction(int costumeId, int plusType, int bidPrice, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.bidAuction protocol = new zenlara.protocol.bidAuction();
            if ( protocol != null && protocol.Create(costumeId, plusType, bidPrice) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool PutAuction(long costumeSerialNo, int bottomPrice, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.putAuction protocol = new zenlara.protocol.putAuction();
            if ( protocol != null && protocol.Create(costumeSerialNo, bottomPrice) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool CancelPutAuction(long seq, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.cancelPutAuction protocol = new zenlara.protocol.cancelPutAuction();
            if ( protocol != null && protocol.Create(seq) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool DeclarePurchase(int goodsId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.declarePurchase protocol = new zenlara.protocol.declarePurchase();
            if ( protocol != null && protocol.Create(goodsId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// Both store-specific objects go to Create, which decides how to use them.
    /// </summary>
    public bool Purchase(iosPurchase ios, androidPurchase android, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.purchase protocol = new zenlara.protocol.purchase();
            if ( protocol != null && protocol.Create(ios, android) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool CancelPurchase(long purchaseTransactionId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.cancelPurchase protocol = new zenlara.protocol.cancelPurchase();
            if ( protocol != null && protocol.Create(purchaseTransactionId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ResetNewFlg(string targetTypes, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.resetNewFlg protocol = new zenlara.protocol.resetNewFlg();
            if ( protocol != null && protocol.Create(targetTypes) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// Every argument, including the partner object, is handed to Create unchanged; a rejection
    /// there returns false without queuing anything.
    /// </summary>
    public bool BeginRunGame(bool isRetry, int questId, long characterSerialNo, string boosterItemIds, stagePartner partner, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.beginRunGame protocol = new zenlara.protocol.beginRunGame();
            if ( protocol != null && protocol.Create(isRetry, questId, characterSerialNo, boosterItemIds, partner) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool RetireRunGame(long gameTransactionId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.retireRunGame protocol = new zenlara.protocol.retireRunGame();
            if ( protocol != null && protocol.Create(gameTransactionId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    public bool ContinueRunGame(long gameTransactionId, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.continueRunGame protocol = new zenlara.protocol.continueRunGame();
            if ( protocol != null && protocol.Create(gameTransactionId) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }

    /// <summary>
    /// The game result object is handed to Create unchanged.
    /// </summary>
    public bool EndRunGame(bool isRetry, long gameTransactionId, gameResult result, OnResultDelegate OnResult)
    {
        if(isLogin())
        {
            zenlara.protocol.endRunGame protocol = new zenlara.protocol.endRunGame();
            if ( protocol != null && protocol.Create(isRetry, gameTransactionId, result) )
            {
                return RequestAPI (protocol, OnResult);
            }
        }
        return false;
    }
    ///////////////////////////////////////////////////////
    //  インナークラス
    ///////////////////////////////////////////////////////

    // Call Server Result
    class WWWResult
    {
        /// <summary>
        /// Update handles DONE, FAIL and DISPOSE.
        /// </summary>
        public enum RESULT
        {
            BUSY,
            DONE,
            FAIL,
            DISPOSE,
        }

        private WWWResult(){}

        /// <summary>
        /// www is null for DISPOSE results.
        /// </summary>
        public WWWResult(RESULT result, WWW www)
        {
            this.result = result;
            this.www = www;
        }

        public RESULT result;

        public WWW www;
    }
}

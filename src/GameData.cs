/*
 * Keeps the game's shared runtime state in one lazily created instance. This covers login
 * identity, user data objects, the current world, area, stage, quest, character and partner
 * selections, reward tallies, and flags for first-time description screens. The constructor fills
 * in app and OS details, creates empty user objects, and loads deviceKey, userId and the
 * description flags from PlayerPrefs. Save writes those same values back, and Clear resets them
 * and then saves. ParseJSON hands one response object to both userData and userInfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲームで使うデータ類を保持しているクラス
/// </summary>
public class GameData
{
	/// <summary>
	/// Assigned only by the Instance getter, the first time it is read.
	/// </summary>
	private static GameData mInstance;

	// デバイスID.
	public string userId;
	public string deviceKey;
	public string token;

	//  ユーザー系情報.
	public userData _userData;
	public userInfo _userInfo;
	public userPresentBoxList _userPresentBoxList;

	public auctionWinHistoryList auctionWinHistoryList;

	//-----------------
	// ゲーム関連.
	//-----------------
	// アプリのバージョン情報.
	public string appVer;
	// OSのタイプ.
	public int osType;
	// OSのバージョン情報.
	public string osVer;
	// ログインボーナス表示したか？.
	public bool isDispLoginBonusSheet = false;
	// お知らせ表示したか？.
	public bool isDispNotice = false;

	public long gameTransactionId = 0;
	// 選択ワールドID.
	public int selectedWorldId = 1;
	// 選択エリアID.
	public int selectedAreaId = 1;
	// 選択ステージID.
	public int selectedStageId = 0;
	// 選択クエストID.
	public int selectedQuestId = 0;
	// 選択クエスト情報.
	public mstQuest selectedQuest;

	// 選択したキャラクターsno
	public long selectedCharactorSno = 0;

	// 選択したキャラクター情報
	public userCharacter selectedCharactor;

	// 選択したパートナー
	public stagePartner selectedPartner;

	// 選択したブースターアイテムIDリスト.
	public List<int> selectedBoosterItemList;

	// チュートリアルフラグ.
	public bool isTutorial = false;

	// 動物をタッチした数を集計.
	public rewardAnimalTouchList rewardAnimalTouchList;
	public rewardAnimalCatchList rewardAnimalCatchList;
	public rewardHitBossList rewardHitBossList;
	public rewardWinBossList rewardWinBossList;
	public rewardWinMonsterList rewardWinMonsterList;

	// 最後にクリアしたステージ.
	public int openStageId;

	public enum FirstDescription
	{
		description_Costume = 0,
		description_Chara,
		description_Gacha,
		description_Friend,
		description_Auction,
		description_Mission,

		description_Max
	}
	/// <summary>
	/// One flag per FirstDescription value; description_Max is the count, six here, and also sets
	/// the loop bounds in Load, Save and Clear.
	/// </summary>
	public bool[] isFirst = new bool[(int)FirstDescription.description_Max];

	private GameData()
	{
		// Reads Main.Instance.version, so Main must be available before GameData is first
		// accessed.
		appVer = Main.Instance.version;
		osType = 2; // デフォルトはAndroid
		osType = 2; // デフォルトはAndroid
		osVer = SystemInfo.operatingSystem;

		selectedWorldId = 1;
		selectedAreaId = 1;		
		selectedStageId = 0;		
		selectedQuestId = 0;		

		_userData = new userData ();
		_userInfo = new userInfo ();
		_userPresentBoxList = new userPresentBoxList ();

		// isFirst is already allocated here, because field initializers run before the constructor
		// body.
		Load();
	}
	
	/**
	 * ユーザートークンがあるかどうか
	 */
	public bool checkDeviceKey()
	{
		// Only a key longer than 10 characters counts; the empty string left by Load or Clear
		// returns false.
		if (deviceKey != null && deviceKey.Length > 10)
			return true;
		return false;
	}

	public static GameData Instance
	{
		get 
		{
			if (mInstance == null)
			{
				mInstance = new GameData();
			}
			return mInstance;
		}
	}

	public void Clear()
	{
		// Empty strings rather than null, so checkDeviceKey returns false and Save stores empty
		// values.
		deviceKey = string.Empty;
		userId = string.Empty;
		token = string.Empty;

		this._userData = new userData ();
		this._userInfo = new userInfo ();
		this._userPresentBoxList = new userPresentBoxList ();

		for (int i=0; i<(int)FirstDescription.description_Max; ++i)
		{
			this.isFirst[i] = false;
		}
		// Persists the cleared key, userId and flags; token is not among the values Save writes.
		Save ();
	}

	public void ParseJSON(JSONObject jo)
	{
		// A null object is ignored; otherwise the same object goes to whichever of userData and
		// userInfo are not null.
		if (jo != null) 
		{
			// ユーザーデータ初期化.
			if (_userData != null) 
			{
				_userData.ParseJSON (jo);
			}

			// ユーザー情報初期化.
			if (_userInfo != null) 
			{
				_userInfo.ParseJSON (jo);
			}
		}
	}

	/**
	 * GameData読み込み
	 */
	public void Load()
	{
		this.deviceKey  = PlayerPrefs.GetString ( "deviceKey" , string.Empty);
		this.userId  = PlayerPrefs.GetString ( "userId" , string.Empty);
		
		for (int i=0; i<(int)FirstDescription.description_Max; ++i)
		{
			// Each flag is stored under "description" plus its index, for example "description2"
			// for description_Gacha; any nonzero stored int reads as true.
			this.isFirst[i] = (PlayerPrefs.GetInt( "description" + i , 0) == 0)? false : true;
		}
	}

	/**
	 * GameData書き出し
	 */
	public void Save()
	{
		PlayerPrefs.SetString ("deviceKey", this.deviceKey);
		PlayerPrefs.SetString ("userId", this.userId);
		
		for (int i=0; i<(int)FirstDescription.description_Max; ++i)
		{
			PlayerPrefs.SetInt( "description" + i , (this.isFirst[i]) ? 1 : 0 );
		}
	}
	
	/**
	 * 説明画面保存
	 */
	public void SaveDescription(int idx)
	{
		// Writes one flag only; idx must be 0 to 5, or the array access throws
		// IndexOutOfRangeException.
		PlayerPrefs.SetInt( "description" + idx , (this.isFirst[idx]) ? 1 : 0 );
	}

	public override string ToString()
	{
		string ret = "--- GameData dump ---\n";
		ret += "userId = " + this.userId + "\n";
		ret += "deviceKey = " + this.deviceKey + "\n";
		ret += "token = " + this.token + "\n";
		
		ret += "appVer = " + this.appVer + "\n";
		ret += "osType = " + this.osType + "\n";
		ret += "osVer = " + this.osVer + "\n";
		
		// The user objects are reported only when null; their contents are not dumped.
		if (_userData == null) ret += "_userData is null\n";
		if (_userInfo == null) ret += "_userInfo is null\n";
		if (_userPresentBoxList == null) ret += "_userPresentBoxList is null\n"; 
		return ret;
	}

}

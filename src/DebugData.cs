/*
 * Debug panel that prints one part of the stored user data as text. Start lists the DataList names
 * in the dropdown and shows the first entry; OnSelect changes the current index and OnUpdate
 * redraws it. UpdateContent maps current to a DataList entry, switches on its TYPE and writes that
 * GameData or MasterData member's ToString into output, leaving output empty when the member is
 * null. ShowDebugWeabpage opens a server debug page for the current user in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using zenlara;

/// <summary>
/// ユーザー情報用データデバッガー
/// </summary>

public class DebugData : MonoBehaviour
{
	public Dropdown	select;
	public Text		output;
	/// <summary>
	/// Index into DataList of the entry shown; it stays in range because OnSelect ignores indexes
	/// outside DataList.
	/// </summary>
	private int		current;

	/// <summary>
	/// The switch in UpdateContent matches on these values, not on positions, so this order need
	/// not match DataList; the two already differ for userAuctionPutTargetList.
	/// </summary>
	private enum TYPE{
		GameData,					//	GameDataForJSON
		userData,					//	userData 					：ユーザー基本情報
		userPresentBoxList,			//	userPresentBox				：ユーザー毎のプレゼント
		userCharacterList,			//	userCharacter				：所持キャラクタ情報
		userCostumeList,			//	userCostume					：所持装備情報
		userStageList,				//	userStage					：挑戦済みステージ情報
		userStageQuestList,			//	userStageQuest				：挑戦済みクエスト情報
		stagePartnerList, 			//	stagePartner				：ステージパートナー情報
		userBoosterItemList,        //  userBoosterItem             ：ユーザー所持ブースターアイテム情報
		userMissionDailyList,		//	userMissionDaily			：デイリーミッション情報
		userMissionNormalList,		//	userMissionNormal			：ノーマルミッション情報
		useFriendList,				//	useFriend					：フレンド情報
		useFriendApplicationList,	//	useFriendApplication		：フレンド申請一覧
		useFriendMailBoxList,		//	useFriendMailBox			：フレンドメール一覧
		userIconBudgeList,			//　userIconBudge				：ユーザー毎の各種情報新着一覧
		userLoginBonusList,			//　userLoginBonus				：ログインボーナス
		auctionPutList,				//	auctionPut					：オークション出品情報
		userAuctionPutTargetList,	//	userAuctionPutTarget		：出品対象(所持品)情報
		auctionRecentlyDealCntRankingList,	//auctionRecentlyDealCntRanking：最近の落札回数ランキング情報
		auctionTotalDealCntRankingList,		//auctionTotalDealCntRanking    ：総合落札回数ランキング情報
		auctionMaxDealPriceRankingList,		//auctionMaxDealPriceRanking    ：落札額ランキング情報
		userAuctionDealList,	    //	userAuctionDeal		        ：ユーザー取引情報
		masterVerList,				//	MasterVersion				:マスターデータのバージョン
	}

	/// <summary>
	/// Pairs a TYPE with the label shown in the dropdown.
	/// </summary>
	private class DataInfo
	{
		public TYPE type;
		public string name;
			
		public DataInfo( TYPE type, string name )
		{
			this.type = type;
			this.name = name;
		}
	}
	/// <summary>
	/// The dropdown follows this array's order and OnSelect uses idx as an index into it, so each
	/// entry here becomes exactly one option. A TYPE added here also needs a case in UpdateContent,
	/// or its page shows empty.
	/// </summary>
	private static DataInfo[] DataList = {
		new DataInfo(TYPE.GameData, 					"GameData"),
		new DataInfo(TYPE.userData, 					"userData"),
		new DataInfo(TYPE.userPresentBoxList, 			"userPresentBoxList"),
		new DataInfo(TYPE.userCharacterList, 			"userCharacterList"),
		new DataInfo(TYPE.userCostumeList, 				"userCostumeList"),
		new DataInfo(TYPE.userStageList, 				"userStageList"),
		new DataInfo(TYPE.userStageQuestList, 			"userStageQuestList"),
		new DataInfo(TYPE.stagePartnerList, 			"stagePartnerList"),
		new DataInfo(TYPE.userBoosterItemList, 			"userBoosterItemList"),
		new DataInfo(TYPE.userMissionDailyList, 		"userMissionDailyList"),
		new DataInfo(TYPE.userMissionNormalList, 		"userMissionNormalList"),
		new DataInfo(TYPE.useFriendList, 				"useFriendList"),
		new DataInfo(TYPE.useFriendApplicationList, 	"useFriendApplicationList"),
		new DataInfo(TYPE.useFriendMailBoxList, 		"useFriendMailBoxList"),
		new DataInfo(TYPE.userIconBudgeList,			"userIconBudgeList"),
		new DataInfo(TYPE.userLoginBonusList,			"userLoginBonusList"),
		new DataInfo(TYPE.auctionPutList,				"auctionPutList"),
		new DataInfo(TYPE.auctionRecentlyDealCntRankingList,	"auctionRecentlyDealCntRankingList"),
		new DataInfo(TYPE.auctionTotalDealCntRankingList,		"auctionTotalDealCntRankingList"),
		new DataInfo(TYPE.auctionMaxDealPriceRankingList,		"auctionMaxDealPriceRankingList"),
		new DataInfo(TYPE.userAuctionPutTargetList,		"userAuctionPutTargetList"),
		new DataInfo(TYPE.userAuctionDealList,		"userAuctionDealList"),
		new DataInfo(TYPE.masterVerList, 				"masterVerList"),
	};

	// Use this for initialization
	void Start () {
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		for ( int i = 0; i < DataList.Length; ++i )
		{
			options.Add( new Dropdown.OptionData( DataList[i].name ) );
		}
		select.options = options;
		// The first entry, GameData, is drawn at once so the panel is not blank before any
		// selection.
		current = 0;
		UpdateContent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Output changes only when UpdateContent runs, so this redraws the current entry to pick up
	/// changes made to GameData since the last draw.
	/// </summary>
	public void OnUpdate()
	{
		UpdateContent();
	}

	public void OnSelect( int idx )
	{
		// An out-of-range index is ignored, leaving current and the shown text as they were.
		if ( 0 <= idx && idx < DataList.Length ){
			current = idx;
			UpdateContent();
		}
	}
	
	public void UpdateContent()
	{
		// t stays empty for a null member or for a TYPE with no case below, so output is cleared
		// rather than keeping the previous page.
		string t = string.Empty;
		switch( DataList[current].type){
			case TYPE.GameData:
				// Prints the whole GameData object through its own ToString.
				t += GameData.Instance.ToString ();
				break;
			// This case and the _userInfo cases after it work alike: the list's ToString is shown
			// when the list exists, otherwise nothing.
			case TYPE.userCharacterList:
				if ( GameData.Instance._userInfo.userCharacterList != null ){
					t += GameData.Instance._userInfo.userCharacterList.ToString();
				}
				break;
			case TYPE.userCostumeList:
				if ( GameData.Instance._userInfo.userCostumeList != null ){
					t += GameData.Instance._userInfo.userCostumeList.ToString();
				}
				break;
			case TYPE.stagePartnerList:
				if ( GameData.Instance._userInfo.stagePartnerList != null ){
					t += GameData.Instance._userInfo.stagePartnerList.ToString();
				}
				break;
			case TYPE.userStageList:
				if ( GameData.Instance._userInfo.userStageList != null ){
					t += GameData.Instance._userInfo.userStageList.ToString();
				}
				break;
			case TYPE.userStageQuestList:
				if ( GameData.Instance._userInfo.userStageQuestList != null ){
					t += GameData.Instance._userInfo.userStageQuestList.ToString();
				}
				break;
			case TYPE.userBoosterItemList:
				if ( GameData.Instance._userInfo.userBoosterItemList != null ){
					t += GameData.Instance._userInfo.userBoosterItemList.ToString();
				}
				break;
			case TYPE.userMissionDailyList:
				if ( GameData.Instance._userInfo.userMissionDailyList != null ){
					t += GameData.Instance._userInfo.userMissionDailyList.ToString();
				}
				break;
			case TYPE.userMissionNormalList:
				if ( GameData.Instance._userInfo.userMissionNormalList != null ){
					t += GameData.Instance._userInfo.userMissionNormalList.ToString();
				}
				break;
			case TYPE.useFriendList:
				if ( GameData.Instance._userInfo.useFriendList != null ){
					t += GameData.Instance._userInfo.useFriendList.ToString();
				}
				break;
			case TYPE.useFriendApplicationList:
				if ( GameData.Instance._userInfo.useFriendApplicationList != null ){
					t += GameData.Instance._userInfo.useFriendApplicationList.ToString();
				}
				break;
			case TYPE.useFriendMailBoxList:
				if ( GameData.Instance._userInfo.useFriendMailBoxList != null ){
					t += GameData.Instance._userInfo.useFriendMailBoxList.ToString();
				}
				break;
			case TYPE.userIconBudgeList:
				if ( GameData.Instance._userInfo.userIconBudgeList != null ){
					t += GameData.Instance._userInfo.userIconBudgeList.ToString();
				}
				break;
			case TYPE.userLoginBonusList:
				if ( GameData.Instance._userInfo.userLoginBonusList != null ){
					t += GameData.Instance._userInfo.userLoginBonusList.ToString();
				}
				break;
			case TYPE.auctionPutList:
				if ( GameData.Instance._userInfo.auctionPutList != null ){
					t += GameData.Instance._userInfo.auctionPutList.ToString();
				}
				break;
			case TYPE.auctionRecentlyDealCntRankingList:
				if ( GameData.Instance._userInfo.auctionRecentlyDealCntRankingList != null ){
					t += GameData.Instance._userInfo.auctionRecentlyDealCntRankingList.ToString();
				}
				break;
			case TYPE.auctionTotalDealCntRankingList:
				if ( GameData.Instance._userInfo.auctionTotalDealCntRankingList != null ){
					t += GameData.Instance._userInfo.auctionTotalDealCntRankingList.ToString();
				}
				break;
			case TYPE.auctionMaxDealPriceRankingList:
				if ( GameData.Instance._userInfo.auctionMaxDealPriceRankingList != null ){
					t += GameData.Instance._userInfo.auctionMaxDealPriceRankingList.ToString();
				}
				break;
			case TYPE.userAuctionPutTargetList:
				if ( GameData.Instance._userInfo.userAuctionPutTargetList != null ){
					t += GameData.Instance._userInfo.userAuctionPutTargetList.ToString();
				}
				break;
			case TYPE.userAuctionDealList:
				if ( GameData.Instance._userInfo.userAuctionDealList != null ){
					t += GameData.Instance._userInfo.userAuctionDealList.ToString();
				}
				break;
			// Read from GameData directly rather than from _userInfo, unlike the list cases above.
			case TYPE.userPresentBoxList:
				t = string.Empty;
				if ( GameData.Instance._userPresentBoxList != null ){
					t += GameData.Instance._userPresentBoxList.ToString();
				}
				break;
			case TYPE.userData:
				t = string.Empty;
				if ( GameData.Instance._userData != null ){
					// Assigned rather than appended; because t is empty at this point the result
					// is the same.
					t = GameData.Instance._userData.ToString();
				}
				break;
			// Built line by line instead of through ToString: each master table gives
			// "tableName=version", so a table named item at version 3 adds the line item=3.
			case TYPE.masterVerList:
				List<MasterData.masterVer> list = MasterData.Instance.masterVerList;
				if ( list != null ){
					foreach( MasterData.masterVer info in list ){
						t += (info.tableName + "=" + info.version + "\n");
					}
				}
				break;
		}
		output.text = t;
	}

	public void ShowDebugWeabpage()
	{
		// FMT_URLDebug receives Client.Instance.serverURL as {0} and the user id as {1}; the
		// format string can be edited in the inspector.
		string url = string.Format (this.FMT_URLDebug, Client.Instance.serverURL, GameData.Instance.userId);
		Application.OpenURL (url);
	}
	[Header("DEBUG WEB :")]
	public string FMT_URLDebug = "http://{0}/debug/dataEdit/viewDataEditMenu.rqn?userId={1}";

}

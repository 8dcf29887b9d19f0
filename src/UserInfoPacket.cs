/*
 * Holds a player's server data read from JSON. userInfo keeps one list per section and fills a
 * list only when its section appears under the "userInfo" key. Each record type reads its own
 * fields from a JSONObject in ParseJSON and prints them in ToString. Each list type passes its
 * section name to a generic base list, and some add lookups by id or sequence. All sections are
 * parsed inside one try block, so an exception in any of them is logged and makes the call return
 * false, while sections parsed before it stay replaced.
 */
using UnityEngine;

/// <summary>
/// Collects every section list for one player; userInfo.ParseJSON can be called again with a
/// partial payload, and any section missing from that payload keeps its earlier value.
/// </summary>
public class userInfo
{
	public userCharacterList		userCharacterList;
	public userCostumeList			userCostumeList;
	public stagePartnerList			stagePartnerList;
	public userStageList			userStageList;
	public userAreaList				userAreaList;
	public userStageQuestList		userStageQuestList;
    public userBoosterItemList		userBoosterItemList;
	public userMissionDailyList		userMissionDailyList;
	public userMissionNormalList	userMissionNormalList;
    public useFriendList            useFriendList;
    public useFriendApplicationList useFriendApplicationList;
    public useFriendMailBoxList     useFriendMailBoxList;
    public userIconBudgeList        userIconBudgeList;
    public userLoginBonusList       userLoginBonusList;
	/// <summary>
	/// This is the only list created together with the object; userInfo.ParseJSON never assigns it,
	/// so it is not null even before any parse.
	/// </summary>
	public androidPurchaseList		androidPurchaseList = new androidPurchaseList();
	public auctionPutList			auctionPutList;
	public auctionTotalDealCntRankingList	auctionTotalDealCntRankingList;
	public auctionMaxDealPriceRankingList	auctionMaxDealPriceRankingList;
	public auctionRecentlyDealCntRankingList	auctionRecentlyDealCntRankingList;
	public userAuctionPutTargetList	userAuctionPutTargetList;
	public userAuctionDealList		userAuctionDealList;

	/// <summary>
	/// Returns true only when jo is non-null, contains "userInfo", and every section that is
	/// present parses without throwing. A null jo or a missing "userInfo" key returns false and
	/// logs nothing.
	/// </summary>
	public bool ParseJSON( JSONObject jo ) {
		if( jo != null ) {
			// userInfo 내 데이터 체크
			if( jo.HasField("userInfo") ) {
				try {
					JSONObject userInfo = jo.GetField("userInfo");
					
					if( userInfo.HasField("userCharacterList") ) {
						// A section that is present always gets a new list, which drops whatever
						// an earlier call stored for it instead of adding to it.
						userCharacterList = new userCharacterList();
						userCharacterList.ParseJSON( userInfo.GetField("userCharacterList") );
					}
					
					if( userInfo.HasField("userCostumeList") ) {
						userCostumeList = new userCostumeList();
						userCostumeList.ParseJSON( userInfo.GetField("userCostumeList") );
					}
					
					if( userInfo.HasField("stagePartnerList") ) {
						stagePartnerList = new stagePartnerList();
						stagePartnerList.ParseJSON( userInfo.GetField("stagePartnerList") );
					}
					
					if( userInfo.HasField("userStageList") ) {
						userStageList = new userStageList();
						userStageList.ParseJSON( userInfo.GetField("userStageList") );
					}
					
					if( userInfo.HasField("userAreaList") ) {
						userAreaList = new userAreaList();
						userAreaList.ParseJSON( userInfo.GetField("userAreaList") );
					}
					
					if( userInfo.HasField("userStageQuestList") ) {
						userStageQuestList = new userStageQuestList();
						userStageQuestList.ParseJSON( userInfo.GetField("userStageQuestList") );
					}

                    if (userInfo.HasField("userBoosterItemList"))
                    {
                        userBoosterItemList = new userBoosterItemList();
                        userBoosterItemList.ParseJSON(userInfo.GetField("userBoosterItemList"));
                    }

					if( userInfo.HasField("userMissionDailyList") ) {
						userMissionDailyList = new userMissionDailyList();
						userMissionDailyList.ParseJSON( userInfo.GetField("userMissionDailyList") );
					}
					
					if( userInfo.HasField("userMissionNormalList") ) {
						userMissionNormalList = new userMissionNormalList();
						userMissionNormalList.ParseJSON( userInfo.GetField("userMissionNormalList") );
					}

					if ( userInfo.HasField("useFriendList"))
                    {
                        useFriendList = new useFriendList();
                        useFriendList.ParseJSON(userInfo.GetField("useFriendList"));
                    }

                    if (userInfo.HasField("useFriendApplicationList"))
                    {
                        useFriendApplicationList = new useFriendApplicationList();
                        useFriendApplicationList.ParseJSON(userInfo.GetField("useFriendApplicationList"));
                    }

                    if (userInfo.HasField("useFriendMailBoxList"))
                    {
                        useFriendMailBoxList = new useFriendMailBoxList();
                        useFriendMailBoxList.ParseJSON(userInfo.GetField("useFriendMailBoxList"));
                    }

					if (userInfo.HasField("userIconBudgeList"))
                    {
                        // Unlike the other sections, this list is reused when it already exists,
                        // so its ParseJSON runs on the previous contents. Whether that merges the
                        // data or replaces it depends on the base list.
                        if (userIconBudgeList == null)
                            userIconBudgeList = new userIconBudgeList();
                        
                        userIconBudgeList.ParseJSON(userInfo.GetField("userIconBudgeList"));
                    }

                    if (userInfo.HasField("userLoginBonusList"))
                    {
                        userLoginBonusList = new userLoginBonusList();
                        userLoginBonusList.ParseJSON(userInfo.GetField("userLoginBonusList"));
                    }

					//경매장
					if( userInfo.HasField("auctionPutList")) {
						auctionPutList = new auctionPutList();
						auctionPutList.ParseJSON(userInfo.GetField("auctionPutList"));
					}

					//경매장 - 등록대상 목록
					if( userInfo.HasField("userAuctionPutTargetList")) {
						userAuctionPutTargetList = new userAuctionPutTargetList();
						userAuctionPutTargetList.ParseJSON(userInfo.GetField("userAuctionPutTargetList"));
					}

					//경매장 - 전체 낙찰 횟수 순위 - ui에 보이는 경매장 목록
					if( userInfo.HasField("auctionTotalDealCntRankingList")) {
						auctionTotalDealCntRankingList = new auctionTotalDealCntRankingList();
						auctionTotalDealCntRankingList.ParseJSON(userInfo.GetField("auctionTotalDealCntRankingList"));
					}
					
					//경매장 - 최근 일주일간 낙찰 횟수 순위
					if( userInfo.HasField("auctionRecentlyDealCntRankingList")) {
						auctionRecentlyDealCntRankingList = new auctionRecentlyDealCntRankingList();
						auctionRecentlyDealCntRankingList.ParseJSON(userInfo.GetField("auctionRecentlyDealCntRankingList"));
					}
					
					//경매장 - 최대 낙찰 금액 순위
					if( userInfo.HasField("auctionMaxDealPriceRankingList")) {
						auctionMaxDealPriceRankingList = new auctionMaxDealPriceRankingList();
						auctionMaxDealPriceRankingList.ParseJSON(userInfo.GetField("auctionMaxDealPriceRankingList"));
					}
					
					
					//경매장 - 입찰 및 낙찰된 경매장 목록 - 우편함형태
					if( userInfo.HasField("userAuctionDealList")) {
						userAuctionDealList = new userAuctionDealList();
						userAuctionDealList.ParseJSON(userInfo.GetField("userAuctionDealList"));
					}

					// Reached only when no section threw. If a section throws partway through, the
					// sections before it have already been replaced and the sections after it are
					// left as they were.
					return true;
				}
				catch (System.Exception e)
				{
					// The exception is logged and not rethrown; control then falls through to
					// return false.
					Debug.Log("JSON Parse Error!!!! [" + e.ToString() + "]\n");
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Writes one line per non-null section with its Count. userAreaList,
	/// auctionRecentlyDealCntRankingList and androidPurchaseList are not included even when they
	/// hold data.
	/// </summary>
	override public string ToString()
	{
		// With only userStageList parsed and holding two entries, the result is "--- userInfo
		// ---\nuserStageList[2]\n".
		string str = "--- userInfo ---\n";
		
		if( userCharacterList != null )
			str += "userCharacterList[" + userCharacterList.Count + "]\n";

		if( userCostumeList != null )
			str += "userCostumeList[" + userCostumeList.Count + "]\n";
		
		if( stagePartnerList != null )
			str += "stagePartnerList[" + stagePartnerList.Count + "]\n";
		
		if( userStageList != null )
			str += "userStageList[" + userStageList.Count + "]\n";
		
		if( userStageQuestList != null )
			str += "userStageQuestList[" + userStageQuestList.Count + "]\n";

        if( userBoosterItemList != null )
			str += "userBoosterItemList[" + userBoosterItemList.Count + "]\n";
		
		if( userMissionDailyList != null )
			str += "userMissionDailyList[" + userMissionDailyList.Count + "]\n";

		if( userMissionNormalList != null )
			str += "userMissionNormallList[" + userMissionNormalList.Count + "]\n";
			
        if (useFriendList != null)
            str += "useFriendList[" + useFriendList.Count + "]\n";
		
        if (useFriendApplicationList != null)
            str += "useFriendApplicationList[" + useFriendApplicationList.Count + "]\n";
		
        if (useFriendMailBoxList != null)
            str += "useFriendMailBoxList[" + useFriendMailBoxList.Count + "]\n";


        if (userIconBudgeList != null)
            str += "userIconBudgeList[" + userIconBudgeList.Count + "]\n";

		if ( userLoginBonusList != null )
			str += "userLoginBonusList[" + userLoginBonusList.Count + "]\n";

		if (auctionPutList != null)
			str += "auctionPutList[" + auctionPutList.Count + "]\n";
		
		if (auctionTotalDealCntRankingList != null)
			str += "auctionTotalDealCntRankingList[" + auctionTotalDealCntRankingList.Count + "]\n";
		
		if (auctionMaxDealPriceRankingList != null)
			str += "auctionMaxDealPriceRankingList[" + auctionMaxDealPriceRankingList.Count + "]\n";
		
		if (userAuctionPutTargetList != null)
			str += "userAuctionPutTargetList[" + userAuctionPutTargetList.Count + "]\n";
		
		if (userAuctionDealList != null)
			str += "userAuctionDealList[" + userAuctionDealList.Count + "]\n";

		return str;
	}
}




/// <summary>
/// One login-bonus entry made of a login count, a login type and a distType/distId/distCnt trio.
/// </summary>
public class userLoginBonus : zenlara.IJsonBasedObject
{
	public userLoginBonus() { }

	public bool ParseJSON(JSONObject jo) {
		// Each JSON number n is cast to int, which drops any fraction toward zero, so 3.7 becomes
		// 3 and -3.7 becomes -3.
		loginCnt = (int)jo.GetField("loginCnt").n;
		loginType = (int)jo.GetField("loginType").n;
		distType = (int)jo.GetField("distType").n;
		distId = (int)jo.GetField("distId").n;
		distCnt = (int)jo.GetField("distCnt").n;

		// Always returns true, so the result does not report bad or missing values.
		return true;
	}

	override public string ToString()
	{
		string str = "userLoginBonus:\n";
		str += "{\n";
		
		str += " loginCnt = " + loginCnt + "\n";
		str += " loginType = " + loginType + "\n";
		str += " distType = " + distType + "\n";
		str += " distId = " + distId + "\n";
		str += " distCnt = " + distCnt + "\n";
		
		str += "}\n";
		return str;
	}

	public int	loginCnt;
	public int	loginType;
	public int	distType;
	public int	distId;
	public int	distCnt;
}



/// <summary>
/// The name given to base is the same key that userInfo.ParseJSON looks up for this section.
/// </summary>
public class userLoginBonusList : zenlara.JSonBasedList<userLoginBonus>
{
	public userLoginBonusList() : base("userLoginBonusList") {}
}


/// <summary>
/// One daily mission's state: a sequence number, the mission id, a target date, progress against a
/// target, a status code and a message string.
/// </summary>
public class userMissionDaily : zenlara.IJsonBasedObject
{
	public userMissionDaily(){}
	public bool ParseJSON(JSONObject jo) {
		// Unlike the int fields below, this value is assigned without an explicit cast, into a
		// long.
		missionSeq		= jo.GetField("missionSeq").n;
		missionId		= (int)jo.GetField("missionId").n;
		targetDate		= (int)jo.GetField("targetDate").n;
		progressValue	= (int)jo.GetField("progressValue").n;
		targetValue		= (int)jo.GetField("targetValue").n;
		status			= (int)jo.GetField("status").n;
		// str is read directly, so this field takes whatever string value the JSON node holds.
		receiveLimitMsg	= jo.GetField("receiveLimitMsg").str;
		return true;
	}
	
	override public string ToString()
	{
		string str = "userMissionDaily:\n";
		str += "{\n";
		
		str += " missionSeq = " + missionSeq + "\n";
		str += " missionId = " + missionId + "\n";
		str += " targetDate = " + targetDate + "\n";
		str += " progressValue = " + progressValue + "\n";
		str += " targetValue = " + targetValue + "\n";
		str += " status = " + status + "\n";
		str += " receiveLimitMsg = " + receiveLimitMsg + "\n";
		
		str += "}\n";
		return str;
	}
	
	public long		missionSeq;
	public int		missionId;
	public int		targetDate;
	public int		progressValue;
	public int		targetValue;
	public int		status;			// 0: 보상받을게 없음, 1: 보상받을게 있음, 2: 보상을 받음
	public string	receiveLimitMsg;
}



public class userMissionDailyList : zenlara.JSonBasedList<userMissionDaily>
{
	/// <summary>
	/// The section name passed to base is the key under which userInfo.ParseJSON finds this list.
	/// </summary>
	public userMissionDailyList() : base("userMissionDailyList") {}
	
	/// <summary>
	/// Passes the base Find a predicate that matches missionSeq exactly. FindById below does the
	/// same on missionId, which is useful when one mission id can appear under several sequence
	/// numbers.
	/// </summary>
	public userMissionDaily FindBySeq(long missionSeq) {
		return Find( (userMissionDaily i) => { return i.missionSeq == missionSeq; } );
	}
	
	public userMissionDaily FindById(int missionId) {
		return Find( (userMissionDaily i) => { return i.missionId == missionId; } );
	}
}







/// <summary>
/// One non-daily mission: it has the same progress, target and status fields as userMissionDaily
/// but no sequence number, date or message, so lookups use missionId alone.
/// </summary>
public class userMissionNormal : zenlara.IJsonBasedObject
{
	public userMissionNormal(){}
	/// <summary>
	/// Progress and target are stored as separate values; nothing here compares them or works out
	/// status from them.
	/// </summary>
	public bool ParseJSON(JSONObject jo) {
		missionId		= (int)jo.GetField("missionId").n;
		progressValue	= (int)jo.GetField("progressValue").n;
		targetValue		= (int)jo.GetField("targetValue").n;
		status			= (int)jo.GetField("status").n;
		return true;
	}
	
	override public string ToString()
	{
		string str = "userMissionNormal:\n";
		str += "{\n";
		
		str += " missionId = " + missionId + "\n";
		str += " progressValue = " + progressValue + "\n";
		str += " targetValue = " + targetValue + "\n";
		str += " status = " + status + "\n";
		
		str += "}\n";
		return str;
	}
	
	public int	missionId;
	public int	progressValue;
	public int	targetValue;
	public int	status;			// 0: 보상받을게 없음, 1: 보상받을게 있음, 2: 보상을 받음
}



public class userMissionNormalList : zenlara.JSonBasedList<userMissionNormal>
{
	public userMissionNormalList() : base("userMissionNormalList") {}
	
	/// <summary>
	/// Matches on missionId through the base Find, because this record type has no sequence number.
	/// </summary>
	public userMissionNormal FindById(int missionId) {
		return Find( (userMissionNormal i) => { return i.missionId == missionId; } );
	}
}






/// <summary>
/// One present-box item, holding the same distType/distId/distCnt trio as userLoginBonus plus a
/// title and body, identified by presentSeq.
/// </summary>
public class userPresentBox : zenlara.IJsonBasedObject
{
	public userPresentBox(){}
	public bool ParseJSON(JSONObject jo) {
		// Like missionSeq, this is assigned into a long without an explicit cast, while the dist
		// fields below are cast to int.
		presentSeq	= jo.GetField("presentSeq").n;
		distType	= (int)jo.GetField("distType").n;
		distId		= (int)jo.GetField("distId").n;
		distCnt		= (int)jo.GetField("distCnt").n;
		title		= jo.GetField("title").str;
		body		= jo.GetField("body").str;
		return true;
	}
	
	override public string ToString()
	{
		string str = "userPresentBox:\n";
		str += "{\n";
		
		str += " presentSeq = " + presentSeq + "\n";
		str += " distType = " + distType + "\n";
		str += " distId = " + distId + "\n";
		str += " distCnt = " + distCnt + "\n";
		str += " title = " + title + "\n";
		str += " body = " + body + "\n";
		
		str += "}\n";
		return str;
	}
	
	public long		presentSeq;
	public int		distType;
	public int		distId;
	public int		distCnt;
	public string	title;
	public string	body;
}



/// <summary>
/// userInfo has no field of this type, so userInfo.ParseJSON never fills this list.
/// </summary>
public class userPresentBoxList : zenlara.JSonBasedList<userPresentBox>
{
	public userPresentBoxList() : base("userPresentBoxList") {}
	
	/// <summary>
	/// Despite its name, this matches on presentSeq, the long key, not on distId.
	/// </summary>
	public userPresentBox FindById(long presentSeq) {
		return Find( (userPresentBox i) => { return i.presentSeq == presentSeq; } );
	}
}






/// <summary>
/// Marks a stage only by its id; having an entry in userStageList is the only data kept per stage.
/// </summary>
public class userStage : zenlara.IJsonBasedObject
{
	public userStage(){}
	public bool ParseJSON(JSONObject jo) {
		// The number is cast to int, so a value such as 12.0 becomes 12.
		stageId = (int)jo.GetField("stageId").n;
		return true;
	}
	
	override public string ToString()
	{
		string str = "userStage:\n";
		str += "{\n";
		
		str += " stageId = " + stageId + "\n";
		
		str += "}\n";
		return str;
	}
	
	public int	stageId;
}



public class userStageList : zenlara.JSonBasedList<userStage>
{
	public userStageList() : base("userStageList") {}
	
	/// <summary>
	/// Passes the base Find a predicate that matches stageId exactly.
	/// </summary>
	public userStage FindById(int stageId) {
		return Find( (userStage i) => { return i.stageId == stageId; } );
	}
}







/// <summary>
/// One quest's record: high score, clear and play counts, and four flags for the three drop rewards
/// and the completion reward.
/// </summary>
public class userStageQuest : zenlara.IJsonBasedObject
{
	public userStageQuest(){}
	public bool ParseJSON(JSONObject jo) {
		// Each count is cast from the JSON number to int, which truncates any fraction the same
		// way as in the other records.
		questId					= (int)jo.GetField("questId").n;
		highScore				= (int)jo.GetField("highScore").n;
		clearCnt				= (int)jo.GetField("clearCnt").n;
		playCnt					= (int)jo.GetField("playCnt").n;
		// The flags take each node's b value directly, without the numeric cast used for the
		// counts above.
		isGotDropReward1		= jo.GetField("isGotDropReward1").b;
		isGotDropReward2		= jo.GetField("isGotDropReward2").b;
		isGotDropReward3		= jo.GetField("isGotDropReward3").b;
		isGotCompleteReward		= jo.GetField("isGotCompleteReward").b;
		return true;
	}
	
	override public string ToString()
	{
		string str = "userStageQuest:\n";
		str += "{\n";
		
		str += " questId = " + questId + "\n";
		str += " highScore = " + highScore + "\n";
		str += " clearCnt = " + clearCnt + "\n";
		str += " playCnt = " + playCnt + "\n";
		str += " isGotDropReward1 = " + isGotDropReward1 + "\n";
		str += " isGotDropReward2 = " + isGotDropReward2 + "\n";
		str += " isGotDropReward3 = " + isGotDropReward3 + "\n";
		str += " isGotCompleteReward = " + isGotCompleteReward + "\n";
		
		str += "}\n";
		return str;
	}
	
	public int		questId;
	public int		highScore;
	public int		clearCnt;
	public int		playCnt;
	public bool	isGotDropReward1;
	public bool	isGotDropReward2;
	public bool	isGotDropReward3;
	public bool	isGotCompleteReward;
}



public class userStageQuestList : zenlara.JSonBasedList<userStageQuest>
{
	/// <summary>
	/// The name given to base is the key that userInfo.ParseJSON checks for this section.
	/// </summary>
	public userStageQuestList() : base("userStageQuestList") {}
	
	/// <summary>
	/// Matches on questId through the base Find; it uses the quest id and not a stage id.
	/// </summary>
	public userStageQuest FindById(int questId) {
		return Find( (userStageQuest i) => { return i.questId == questId; } );
	}
}

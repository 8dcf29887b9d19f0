/*
 * Reads the server's reply at the end of a run. It holds the score and its bonus breakdown,
 * elapsed time, gained experience and magic power, a list of won items, rank and limit values
 * before and after, and result flags. ParseJSON fills every field in one pass inside a try block.
 * Any exception is logged, the method returns false, and fields assigned before the failure keep
 * their new values.
 */
using UnityEngine;
using System.Collections.Generic;
using zenlara;

/// <summary>
/// 終了レスポンス
/// </summary>
public class EndRunGameResponse
{
	// スコア.
	public int score;
	// 時間ボーナス
	public int timeBonus;
	// アタックボーナス
	public int attackBonus;
	// トリックスコア
	public int trickBonus;
	// コンボボーナス
	public int comboBonus;
	// タッチボーナス
	public int touchBonus;
	// アイテムボーナス
	public int itemBonus;
	// かかった時間(秒)
	public int time;
	// 獲得経験値
	public int winExp;
	// 獲得魔力
	public int winMagicPower;
	// 獲得アイテム一覧
	public List<winItem> winItemList;

	/// <summary>
	/// Each before value has an after counterpart, read from keys of the same names.
	/// </summary>
	public int beforeRank;
	public int beforeExp;
	public int beforeMaxExp;
	public int beforeMaxFriendCnt;
	public int beforeMaxActionPoint;
	public int afterRank;
	public int afterExp;
	public int afterMaxExp;
	public int afterMaxFriendCnt;
	public int afterMaxActionPoint;

	public bool isQuestComplete;
	public bool canApplyFriend;
	public bool isBestScore;
	public int openStageId;

	public EndRunGameResponse()
	{
	}

	public class winItem
	{
		public int distType;
		public int distId;
		public int distCnt;
		public winItem()
		{
		}
	}

	public bool ParseJSON(JSONObject json)
	{
		try {
			this.score = (int)json.GetField("score").n;
			this.timeBonus = (int)json.GetField("timeBonus").n;
			this.attackBonus = (int)json.GetField("attackBonus").n;
			this.trickBonus = (int)json.GetField("trickBonus").n;
			this.comboBonus = (int)json.GetField("comboBonus").n;
			this.touchBonus = (int)json.GetField("touchBonus").n;
			this.itemBonus = (int)json.GetField("itemBonus").n;
			this.time = (int)json.GetField("time").n;
			this.winExp = (int)json.GetField("winExp").n;
			this.winMagicPower = (int)json.GetField("winMagicPower").n;
			
			// Replaced on every parse, so a missing or non-array winItemList leaves an empty list
			// rather than null.
			this.winItemList = new List<winItem>();
			if (json.HasField("winItemList"))
			{
				JSONObject ijson = json.GetField("winItemList");
				if (ijson != null && ijson.IsArray)
				{
					for(int i=0;i<ijson.Count;i++)
					{
						winItem w = new winItem();
						// Each element needs distType, distId and distCnt; an exception while
						// reading one ends the whole parse in the catch block.
						w.distType = (int)ijson[i].GetField("distType").n;
						w.distId = (int)ijson[i].GetField("distId").n;
						w.distCnt = (int)ijson[i].GetField("distCnt").n;
						
						winItemList.Add(w);
					}
				}
			}
			
			this.beforeRank = (int)json.GetField("beforeRank").n;
			this.beforeExp = (int)json.GetField("beforeExp").n;
			this.beforeMaxExp = (int)json.GetField("beforeMaxExp").n;
			this.beforeMaxFriendCnt = (int)json.GetField("beforeMaxFriendCnt").n;
			this.beforeMaxActionPoint = (int)json.GetField("beforeMaxActionPoint").n;
			
			this.afterRank = (int)json.GetField("afterRank").n;
			this.afterExp = (int)json.GetField("afterExp").n;
			this.afterMaxExp = (int)json.GetField("afterMaxExp").n;
			this.afterMaxFriendCnt = (int)json.GetField("afterMaxFriendCnt").n;
			this.afterMaxActionPoint = (int)json.GetField("afterMaxActionPoint").n;
			
			// The three flags are read from the JSON booleans' .b values.
			this.isQuestComplete = json.GetField ("isQuestComplete").b;
			this.canApplyFriend = json.GetField ("canApplyFriend").b;
			this.isBestScore = json.GetField ("isBestScore").b;
			this.openStageId = (int)json.GetField("openStageId").n;

			return true;
		} catch (System.Exception e) {
			// Exceptions from any field are caught here and logged through Debug.Log; execution
			// then falls through to return false.
			Debug.Log (e);
		}
		return false;
	}
}

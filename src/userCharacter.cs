using System.Collections.Generic;
using UnityEngine;
using zenlara;

/// <summary>
/// A character the user owns, with its stats and the serials of the costumes it wears.
/// </summary>
public class userCharacter : IJsonBasedObject {
	public long			characterSerialNo;		// 武将固有番号
	public int			characterId;			// 武将ID
	public int			characterLevel;			// 武将レベル
	public int			score;					// スコア
	public int			stamina;				// スタミナ
	public int			power;					// パワー
	public int			speed;					// スピード
	public int			boost;					// ブースト
	public int			luck;					// ラック
	public List<long>	setCostumeList;			// 装備中の衣装固有番号 [0:頭, 1:上, 2:下] 0は装備なし

	public userCharacter() {
	}

	/// <summary>
	/// Serial of the costume worn on a part (0 head, 1 tops, 2 bottoms); 0 when none.
	/// </summary>
	public long GetCostumeSno(int part) {
		if (setCostumeList != null && part >= 0 && part < setCostumeList.Count) {
			return setCostumeList[part];
		}
		return 0;
	}

	/// <summary>
	/// Id of the costume worn on a part, looked up in the user's costumes; 0 when none.
	/// </summary>
	public int GetCostumeId(int part) {
		long sno = GetCostumeSno(part);
		userCostumeList list = GameData.Instance._userInfo.userCostumeList;
		if (sno != 0 && list != null) {
			userCostume costume = list.FindBySerial(sno);
			if (costume != null) {
				return costume.costumeId;
			}
		}
		return 0;
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		characterSerialNo = jo.GetField("characterSerialNo").n;
		characterId = (int)jo.GetField("characterId").n;
		characterLevel = (int)jo.GetField("characterLevel").n;
		score = (int)jo.GetField("score").n;
		stamina = (int)jo.GetField("stamina").n;
		power = (int)jo.GetField("power").n;
		speed = (int)jo.GetField("speed").n;
		boost = (int)jo.GetField("boost").n;
		luck = (int)jo.GetField("luck").n;

		setCostumeList = new List<long>();
		JSONObject costumes = jo.GetField("setCostumeList");
		if (costumes != null && costumes.IsArray) {
			for (int i = 0; i < costumes.Count; i++) {
				setCostumeList.Add(costumes[i].n);
			}
		}
		return true;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "userCharacter:\n";
		s += "{\n";
		s += " characterSerialNo = " + characterSerialNo + "\n";
		s += " characterId = " + characterId + "\n";
		s += " characterLevel = " + characterLevel + "\n";
		s += " score = " + score + "\n";
		s += " stamina = " + stamina + "\n";
		s += " power = " + power + "\n";
		s += " speed = " + speed + "\n";
		s += " boost = " + boost + "\n";
		s += " luck = " + luck + "\n";
		s += " setCostumeList = [ ";
		if (setCostumeList != null) {
			foreach (long sno in setCostumeList) {
				s += sno + " ";
			}
		}
		s += "]\n";
		s += "}\n";
		return s;
	}
};

/*
 * Describes a partner player for a stage: identity, friend flag, character stats and a list of
 * equipped costumes with their bonuses. CreateJSON and ParseJSON use the same key names, so the
 * output of one can be fed to the other. Both wrap their work in try/catch and log any exception
 * with Debug.Log instead of throwing; CreateJSON then returns null and ParseJSON returns false.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenlara;

public class stagePartner : IJsonBasedObject {
	
	/// <summary>
	/// One costume entry; every field is written and read under its own key name.
	/// </summary>
	public class setCostume {
		public long	costumeSerialNo;			// 武将衣装固有番号 0の場合は情報なしを表す
		public int	costumeId;					// 武将衣装ID
		public int	plus;						// 衣装＋値
		public int	bonusScore;					// スコアボーナス
		public int	bonusStamina;				// スタミナボーナス
		public int	bonusPower;					// パワーボーナス
		public int	bonusSpeed;					// スピードボーナス
		public int	bonusBoost;					// ブーストボーナス
		public int	bonusLuck;					// ラックボーナス
	};

	public string				partnerUserId;			// パートナーID
	public string				playerName;				// プレイヤー名
	public bool					isFriend;				// フレンド
	public long					characterSerialNo;		// 武将固有番号 ※データがない場合は0を返す事。
	public int					characterId;			// 武将ID ※データがない場合は0を返す事。
	public int					characterLevel;			// 武将レベル ※データがない場合は0を返す事。
	public int					score;					// スコア
	public int					stamina;				// スタミナ
	public int					power;					// パワー
	public int					speed;					// スピード
	public int					boost;					// ブースト
	public int					luck;					// ラック
	public int					magicLevel;				// ジニー力レベル
	/// <summary>
	/// This is null on a freshly constructed object; CreateJSON then omits the key, and ParseJSON
	/// always replaces it with a new list.
	/// </summary>
	public List<setCostume>		setCostumeList;			// 限定装備
	
	public stagePartner() {
	}

	// ==========================================================================
	public JSONObject CreateJSON() {
		try {
			JSONObject jo = new JSONObject();
			jo.AddField( "partnerUserId", partnerUserId );
			jo.AddField( "playerName", playerName );
			jo.AddField( "isFriend", isFriend );
			jo.AddField( "characterSerialNo", characterSerialNo );
			jo.AddField( "characterId", characterId );
			jo.AddField( "characterLevel", characterLevel );
			jo.AddField( "score", score );
			jo.AddField( "stamina", stamina );
			jo.AddField( "power", power );
			jo.AddField( "speed", speed );
			jo.AddField( "boost", boost );
			jo.AddField( "luck", luck );
			jo.AddField( "magicLevel", magicLevel );
			
			// A null list writes no setCostumeList key, while an empty list writes an empty array.
			if( setCostumeList != null ) {
				JSONObject setCostumes = new JSONObject( JSONObject.Type.ARRAY );
				foreach( var item in setCostumeList ) {
				JSONObject setCostume = new JSONObject();
					setCostume.AddField( "costumeSerialNo", item.costumeSerialNo );
					setCostume.AddField( "costumeId", item.costumeId );
					setCostume.AddField( "plus", item.plus );
					setCostume.AddField( "bonusScore", item.bonusScore );
					setCostume.AddField( "bonusStamina", item.bonusStamina );
					setCostume.AddField( "bonusPower", item.bonusPower );
					setCostume.AddField( "bonusSpeed", item.bonusSpeed );
					setCostume.AddField( "bonusBoost", item.bonusBoost );
					setCostume.AddField( "bonusLuck", item.bonusLuck );
					setCostumes.Add( setCostume );
				}
				jo.AddField( "setCostumeList", setCostumes );
			}
			return jo;
		}
		catch( Exception e ) { Debug.Log( e ); }
		// Reached only when building the object threw; the exception has already been logged.
		return null;
	}

	// ==========================================================================
	public bool ParseJSON(JSONObject jo) {
		try {
			// Cleared first so that re-parsing from new data does not keep costumes from an
			// earlier parse.
			setCostumeList = new List<setCostume>();
			partnerUserId = jo.GetField( "partnerUserId" ).str;
			playerName = jo.GetField( "playerName" ).str;
			// This is the only optional scalar key: a missing isFriend reads as false, while every
			// other field here needs its key.
			isFriend = jo.HasField( "isFriend" ) && jo.GetField( "isFriend" ).b;
			characterSerialNo = jo.GetField( "characterSerialNo" ).n;
			characterId = (int)jo.GetField( "characterId" ).n;
			characterLevel = (int)jo.GetField( "characterLevel" ).n;
			score = (int)jo.GetField( "score" ).n;
			stamina = (int)jo.GetField( "stamina" ).n;
			power = (int)jo.GetField( "power" ).n;
			speed = (int)jo.GetField( "speed" ).n;
			boost = (int)jo.GetField( "boost" ).n;
			luck = (int)jo.GetField( "luck" ).n;
			magicLevel = (int)jo.GetField( "magicLevel" ).n;
			
			// 武将衣装リストパース
			{
				// The return value depends on this block: true comes back only when setCostumeList
				// exists and is an array, even an empty one. If it is absent or not an array, the
				// scalar fields above stay assigned but the method returns false. Example: parsing
				// CreateJSON output for a partner whose setCostumeList was null restores the same
				// scalars, gives an empty list and returns false.
				JSONObject setCostumes = jo.GetField("setCostumeList");
				if( setCostumes != null ) {
					if( setCostumes.IsArray ) {
						for( int i = 0; i < setCostumes.Count; i++ ) {
							setCostume setCostume = new setCostume();
							// Each of the nine keys is read without a HasField check; any
							// exception here is caught below, so costumes added before it stay in
							// the list while the method returns false.
							setCostume.costumeSerialNo = setCostumes[i].GetField("costumeSerialNo").n;
							setCostume.costumeId = (int)setCostumes[i].GetField("costumeId").n;
							setCostume.plus = (int)setCostumes[i].GetField("plus").n;
							setCostume.bonusScore = (int)setCostumes[i].GetField("bonusScore").n;
							setCostume.bonusStamina = (int)setCostumes[i].GetField("bonusStamina").n;
							setCostume.bonusPower = (int)setCostumes[i].GetField("bonusPower").n;
							setCostume.bonusSpeed = (int)setCostumes[i].GetField("bonusSpeed").n;
							setCostume.bonusBoost = (int)setCostumes[i].GetField("bonusBoost").n;
							setCostume.bonusLuck = (int)setCostumes[i].GetField("bonusLuck").n;
							setCostumeList.Add( setCostume );
						}
						return true;
					}
				}
			}
		}
		catch( Exception e ) { Debug.Log( e ); }
		return false;
	}

	// ==========================================================================
	public override string ToString () {
		string s = "stagePartner:\n";
		s += "{\n";
		s += " partnerUserId = " + partnerUserId + "\n";
		s += " playerName = " + playerName + "\n";
		s += " characterSerialNo = " + characterSerialNo + "\n";

		s += " characterId = " + characterId + "\n";
		s += " characterLevel = " + characterLevel + "\n";
		s += " score = " + score + "\n";
		s += " stamina = " + stamina + "\n";
		s += " power = " + power + "\n";
		s += " speed = " + speed + "\n";
		s += " boost = " + boost + "\n";
		s += " luck = " + luck + "\n";
		s += " magicLevel = " + magicLevel + "\n";

		// Costumes are listed by serial number and ID only; isFriend and the bonus values are not
		// printed.
		s += " setCostumeList:\n [\n";
		if( setCostumeList != null ) {
			foreach( var i in setCostumeList ) {
				s += "  costumeSerialNo = " + i.costumeSerialNo + ", costumeId = " + i.costumeId + "\n";
			}
		}
		s += " ]\n";

		s += "}\n";
		return s;
	}
};

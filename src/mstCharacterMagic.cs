/*
 * Holds one character magic record read from JSON: ParseJSON fills the scalar fields and builds a
 * fresh list of per-level effect and recharge values, which GetLevel then searches by level
 * number.
 */
using System.Collections.Generic;

public class mstCharacterMagic :
	zenlara.IJsonBasedObject
{
	public const int MAGICID_SHIELD     = 510000;
	public const int MAGICID_CAT        = 510001;
	public const int MAGICID_OBSTRUCTION= 510002;
	public const int MAGICID_TACKLE     = 510003;
	public const int MAGICID_HEALING    = 510004;

	public int          magicId;
	public string       magicName;
	public int          maxLevel;
	public string       magicDescription;
	public string       effectDescription;
	public List<level_> levelList;

	public mstCharacterMagic()
	{	}


	/// <summary>
	/// Returns the first entry whose level equals the argument, or null when ParseJSON has not yet
	/// filled the list or when no entry matches.
	/// </summary>
	public mstCharacterMagic.level_ GetLevel( int level )
	{
		if( levelList != null ){
			return levelList.Find( i => i.level == level );
		}else{
			return null;
		}
	}


	public bool ParseJSON( JSONObject jo )
	{
		magicId           = (int)jo.GetField( "magicId" ).n;
		magicName         = jo.GetField( "magicName" ).str;
		maxLevel          = (int)jo.GetField( "maxLevel" ).n;
		magicDescription  = jo.GetField( "magicDescription" ).str;
		effectDescription = jo.GetField( "effectDescription" ).str;

		// The list is replaced rather than appended to, so parsing again drops the earlier levels;
		// numeric fields are cast to int, so 2.7 becomes 2.
		levelList = new List<level_>();
		JSONObject jLvList = jo.GetField( "levelList" );
		for( int wi=0; wi<jLvList.Count; wi++ ){
			level_ lv = new level_();
			lv.level    = (int)jLvList[wi].GetField( "level" ).n;
			lv.effect   = (int)jLvList[wi].GetField( "effect" ).n;
			lv.recharge = (int)jLvList[wi].GetField( "recharge" ).n;
			levelList.Add( lv );
		}

		return true;
	}


	/// <summary>
	/// Level entries are not included in this text.
	/// </summary>
	public override string ToString()
	{
		string result = "{ ";
		result += "magicId = " + magicId + ", ";
		result += "magicName = " + magicName + ", ";
		result += "maxLevel = " + maxLevel + ", ";
		result += "magicDescription = " + magicDescription + ", ";
		result += "effectDescription = " + effectDescription + ", ";
		result += "},\n";

		return result;
	}



	public class level_ {
		public int level;
		public int effect;
		public int recharge;
	}
}

/*
 * URL master data: each entry maps a URLTYPE code to a URL string. GetUrl returns the URL for a
 * type, or an empty string when no entry has that type.
 */
using UnityEngine;
using zenlara;

public class mstUrl : IJsonBasedObject
{
	public enum URLTYPE
	{
		NEWS = 10,
		HELP = 11,
		TOP = 12,
		REGAL_TOKUTEI = 13,
		REGAL_SIKIN = 14,
		ABOUT_AUCTION = 15,
		ABOUT_GACHA = 20,
		SUPPORT = 30
	}

	public URLTYPE urlType;
	public string url;

	public mstUrl()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		// The int-to-enum cast does not check the value, so a code outside URLTYPE is stored as is
		// and never matches a named type.
		this.urlType = (URLTYPE) (int) jo.GetField("urlType").n;
		this.url = jo.GetField("url").str;

		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += "urlType = " + this.urlType + ", ";
		ret += "url = " + this.url + " ";
		ret += "},\n";
		return ret;
	}
}

public class mstUrlList : JSonBasedList<mstUrl>
{
	public mstUrlList() : base("mstUrlList")
	{
	}

	public mstUrl FindByType(mstUrl.URLTYPE urlType)
	{
		return Find(i => i.urlType == urlType);
	}

	public string GetUrl(mstUrl.URLTYPE urlType)
	{
		mstUrl item = FindByType (urlType);
		if (item != null) {
			return item.url;
		}
		// Callers get an empty string rather than null when the type is absent.
		return string.Empty;
	}
}

/*
 * Holds Android purchase records for local storage. Each androidPurchase pairs a signature with
 * the raw purchase result JSON string, and androidPurchaseList collects them under the name
 * "androidPurchaseList". SavePurchaseList builds a JSON array from the current entries, wraps it
 * under Name(), runs it back through ParseJSON, then calls Save. DistAndroidPurchaseResult and its
 * list pair a signature with an integer status. Both lists look entries up by signature.
 */
using UnityEngine;
using zenlara;

/// <summary>
/// Android課金情報(ローカル保存用).
/// </summary>
public class androidPurchase : IJsonBasedObject
{
	/// <summary>
	/// ParseJSON overwrites these two defaults only for keys that are present, so a record read
	/// from an object without "signature" keeps "&lt;N/A&gt;".
	/// </summary>
	public string signature = "<N/A>";
	public string purchaseResultJson = "{}";

	public androidPurchase()
	{
	}

	/// <summary>
	/// Writes exactly the two string fields, under the same key names ParseJSON reads, so a record
	/// written here can be read back by ParseJSON.
	/// </summary>
	public JSONObject CreateJSON()
	{
		JSONObject jo = new JSONObject();
		jo.AddField ("signature", signature);
		jo.AddField ("purchaseResultJson", purchaseResultJson);
		return jo;
	}

	/// <summary>
	/// Compares signatures only and ignores purchaseResultJson. A null argument throws
	/// NullReferenceException when other.signature is read.
	/// </summary>
	public bool Match(androidPurchase other)
	{
		return signature.Equals (other.signature);
	}

	public bool ParseJSON(JSONObject jo)
	{
		if (jo.HasField ("signature"))
		{
			this.signature = jo.GetField ("signature").str;
		}
		if (jo.HasField ("purchaseResultJson"))
		{
			this.purchaseResultJson = jo.GetField ("purchaseResultJson").str;
			// Removes every backslash from the stored text, so the escaped form {\"a\":1} is kept
			// as {"a":1}.
			this.purchaseResultJson = this.purchaseResultJson.Replace ("\\", string.Empty);
		}
		// Returns true whether or not either key was found.
		return true;
	}

	public override string ToString()
	{
		string ret = "androidPurchase:\n";
		ret += "{\n";
		ret += " signature = " + this.signature + "\n";
		ret += " purchaseResultJson = " + this.purchaseResultJson + "\n";
		ret += "}\n";
		return ret;
	}
}

/// <summary>
/// Android課金情報リスト(ローカル保存用).
/// </summary>
public class androidPurchaseList : JSonBasedList<androidPurchase>
{
	public androidPurchaseList() : base("androidPurchaseList")
	{
	}

	public androidPurchase FindBySignature(string signature)
	{
		// Only signature is compared; purchaseResultJson plays no part in the lookup.
		return Find (i => i.signature.Equals (signature));
	}

	// 課金情報をJSON表現にして、保存する.
	public bool SavePurchaseList()
	{
		JSONObject ja = new JSONObject(JSONObject.Type.ARRAY);
		foreach (androidPurchase ap in this) 
		{
			ja.Add(ap.CreateJSON());
		}
		JSONObject jo = new JSONObject ();
		jo.AddField(Name(), ja);
		// The wrapper key comes from Name(), and the whole {name: [...]} object goes through this
		// list's own ParseJSON before Save.
		ParseJSON(jo);
		Save ();
		// Returns true without checking the outcome of ParseJSON or Save.
		return true;
	}
}


/// <summary>
/// Android課金処理後の結果(ローカル保存用).
/// </summary>
public class DistAndroidPurchaseResult : IJsonBasedObject
{
	// レシート署名.
	public string signature;
	// 課金署名確認結果.
	public int status;

	public DistAndroidPurchaseResult()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		if (jo.HasField ("signature"))
		{
			this.signature = jo.GetField ("signature").str;
		}
		if (jo.HasField ("status"))
		{
			// status arrives as a JSON number and is cast to int, so any fractional part is
			// dropped.
			this.status = (int)jo.GetField ("status").n;
		}

		return true;
	}

	public override string ToString()
	{
		string ret = "distAndroidPurchaseResult:{\n";
		ret += " signature="+ signature + "\n";
		ret += " status="+ status + "\n";
		ret += "}\n";
		return ret;
	}
}

/// <summary>
/// Android課金処理後の結果(ローカル保存用).
/// </summary>
public class DistAndroidPurchaseResultList : JSonBasedList<DistAndroidPurchaseResult>
{
	public DistAndroidPurchaseResultList() : base("DistAndroidPurchaseResultList")
	{
	}

	public DistAndroidPurchaseResult FindBySignature(string signature)
	{
		// Same signature lookup as androidPurchaseList, applied to the stored verification
		// results.
		return Find (i => i.signature.Equals (signature));
	}
}

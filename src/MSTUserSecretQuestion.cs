/*
 * Secret question master data: each entry pairs a questionId with its description text, read from
 * JSON, and the list is searched by questionId.
 */
using UnityEngine;
using zenlara;

public class mstUserSecretQuestion : IJsonBasedObject
{
	public int questionId;
	public string description;

	public mstUserSecretQuestion()
	{
	}

	public bool ParseJSON(JSONObject jo)
	{
		this.questionId = (int) jo.GetField("questionId").n;
		this.description = jo.GetField("description").str;

		return true;
	}

	public override string ToString()
	{
		string ret = "{ ";
		ret += "questionId = " + this.questionId + ", ";
		ret += "description = " + this.description + ", ";
		ret += "},\n";
		return ret;
	}
}

public class mstUserSecretQuestionList : JSonBasedList<mstUserSecretQuestion>
{
	public mstUserSecretQuestionList() : base("mstUserSecretQuestionList")
	{
	}

	public mstUserSecretQuestion FindById(int questionId)
	{
		// Matches on questionId alone.
		return Find(i => i.questionId == questionId);
	}
}

/*
 * Builds the receivePresentBox request and applies its reply. The no-argument Create asks for the
 * first present in GameData's present box list, or for seq zero when that list is empty. Parse
 * reads resultMsg and parses a fresh userPresentBoxList from the same reply. GameData's list is
 * replaced only if that parse succeeds.
 */
using System;
using System.Data;
using System.Reflection;
using UnityEngine;

namespace zenlara.protocol
{
	public class receivePresentBox : Protocol
	{
		public string resultMsg;
		public userPresentBoxList _userPresentBoxList;
		public receivePresentBox() : base("receivePresentBox")
		{
		}
		public override bool Create()
		{
			bool isBulk = false;
			long presentSeq = 0L;
			if (GameData.Instance._userPresentBoxList.Count > 0)
			{
				presentSeq = GameData.Instance._userPresentBoxList[0].presentSeq;
			}
			return this.Create(isBulk, presentSeq);
		}
		public bool Create(bool isBulk, long presentSeq)
		{
			base.Create();
			// isBulk is sent as the number 1 or 0, not as a JSON boolean.
			this.joRequest.SetField("isBulk", isBulk ? 1 : 0);
			this.joRequest.SetField("presentSeq", presentSeq);
			return true;
		}
		public override bool Parse(JSONObject jsonobj)
		{
			try
			{
				if (!base.Parse(jsonobj))
				{
					return false;
				}
				this.resultMsg = jsonobj.GetField("resultMsg").str;
				this._userPresentBoxList = new userPresentBoxList();
				if (this._userPresentBoxList.ParseJSON(jsonobj))
				{
					GameData.Instance._userPresentBoxList = this._userPresentBoxList;
				}
			}
			catch (Exception e)
			{
				// An exception anywhere in the reads is logged and turned into a false result.
				global::UnityEngine.Debug.Log(e);
				return false;
			}
			return true;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "resultMsg = " + this.resultMsg + "\n";
			if (this._userPresentBoxList != null)
			{
				text += this._userPresentBoxList.ToString();
			}
			return text;
		}
	}
}

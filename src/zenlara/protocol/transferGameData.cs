/*
 * Builds the transferGameData request from a device name, a mail address and a password. Parse
 * reads userId from the reply, keeps a copy, and then hands it to GameData.
 */
using System.Data;
using System.Reflection;

namespace zenlara.protocol
{
	public class transferGameData : Protocol
	{
		public string userId;
		public transferGameData() : base("transferGameData")
		{
		}
		public override bool Create()
		{
			return this.Create("???", "????", "????");
		}
		public bool Create(string deviceName, string mailAddress, string password)
		{
			base.Create();
			this.joRequest.SetField("deviceName", deviceName);
			this.joRequest.SetField("mailAddress", mailAddress);
			this.joRequest.SetField("password", password);
			return true;
		}
		public override bool Parse(JSONObject jsonobj)
		{
			if (base.Parse(jsonobj))
			{
				// userId is read without a HasField check, and GameData is changed only after
				// base.Parse has succeeded.
				this.userId = jsonobj.GetField("userId").str;
				// The account is now this device's: userId is stored and saved, as createUser does.
				GameData.Instance.userId = this.userId;
				GameData.Instance.Save();
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "userId = " + this.userId + "\n";
			return text;
		}
	}
}

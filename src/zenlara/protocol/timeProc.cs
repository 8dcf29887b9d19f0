/*
 * Sends the timeProc request with no extra fields. When the base parse succeeds, Parse reads
 * isDispNotice, keeps it here and also copies it into GameData.Instance.
 */
using System.Reflection;

namespace zenlara.protocol
{
	public class timeProc : Protocol
	{
		public bool isDispNotice;
		public timeProc() : base("timeProc")
		{
		}
		public override bool Create()
		{
			return base.Create();
		}
		public override bool Parse(JSONObject jsonobj)
		{
			if (base.Parse(jsonobj))
			{
				this.isDispNotice = jsonobj.GetField("isDispNotice").b;
				GameData.Instance.isDispNotice = this.isDispNotice;
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "isDispNotice = " + this.isDispNotice + "\n";
			return text;
		}
	}
}

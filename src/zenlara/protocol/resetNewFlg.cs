/*
 * Builds the resetNewFlg request, which carries a single string field, targetTypes.
 */
using System.Data;

namespace zenlara.protocol
{
	public class resetNewFlg : Protocol
	{
		public resetNewFlg() : base("resetNewFlg")
		{
		}
		public override bool Create()
		{
			// targetTypes is sent as a string, here the single value "1".
			string targetTypes = "1";
			return this.Create(targetTypes);
		}
		public bool Create(string targetTypes)
		{
			base.Create();
			this.joRequest.SetField("targetTypes", targetTypes);
			return true;
		}
	}
}

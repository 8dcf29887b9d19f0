/*
 * Builds the putAuction request from a costume serial number and a bottom price; Parse and
 * ToString defer entirely to Protocol.
 */
using System.Data;

namespace zenlara.protocol
{
	public class putAuction : Protocol
	{
		public putAuction() : base("putAuction")
		{
		}
		public override bool Create()
		{
			// The no-argument form sends zero for both fields.
			return this.Create(0L, 0);
		}
		public bool Create(long costumeSerialNo, int bottomPrice)
		{
			base.Create();
			this.joRequest.SetField("costumeSerialNo", costumeSerialNo);
			this.joRequest.SetField("bottomPrice", bottomPrice);
			return true;
		}
		public override bool Parse(JSONObject jsonobj)
		{
			return base.Parse(jsonobj);
		}
		public override string ToString()
		{
			return base.ToString();
		}
	}
}

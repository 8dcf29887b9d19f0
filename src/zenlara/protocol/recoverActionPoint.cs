/*
 * Reads the recoverActionPoint reply: the action points before and after recovery, both cast to
 * int, with a ToString that prints the two values.
 */
using System.Reflection;

namespace zenlara.protocol
{
	public class recoverActionPoint : Protocol
	{
		public int beforeActionPoint;
		public int afterActionPoint;
		public recoverActionPoint() : base("recoverActionPoint")
		{
		}
		public override bool Parse(JSONObject jsonobj)
		{
			if (!base.Parse(jsonobj))
			{
				return false;
			}
			// Neither field is checked with HasField first, so both are expected in every reply
			// that passes the base parse.
			this.beforeActionPoint = (int)jsonobj.GetField("beforeActionPoint").n;
			this.afterActionPoint = (int)jsonobj.GetField("afterActionPoint").n;
			return true;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "beforeActionPoint = " + this.beforeActionPoint + "\n";
			text = text + "afterActionPoint = " + this.afterActionPoint + "\n";
			return text;
		}
	}
}

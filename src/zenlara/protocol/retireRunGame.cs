/*
 * Builds the retireRunGame request carrying a game transaction id; the no-argument form sends
 * zero.
 */
using System.Data;

namespace zenlara.protocol
{
	public class retireRunGame : Protocol
	{
		public retireRunGame() : base("retireRunGame")
		{
		}
		public override bool Create()
		{
			return this.Create(0L);
		}
		public bool Create(long gameTransactionId)
		{
			base.Create();
			this.joRequest.SetField("gameTransactionId", gameTransactionId);
			return true;
		}
	}
}

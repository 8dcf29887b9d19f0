/*
 * Builds the replyFriend request from the target user's id and a flag saying whether the request
 * is accepted.
 */
using System.Data;

namespace zenlara.protocol
{
	public class replyFriend : Protocol
	{
		public replyFriend() : base("replyFriend")
		{
		}
		public override bool Create()
		{
			// The defaults are an empty id and isAccept false.
			return this.Create(string.Empty, false);
		}
		public bool Create(string targetUserId, bool isAccept)
		{
			base.Create();
			this.joRequest.SetField("targetUserId", targetUserId);
			this.joRequest.SetField("isAccept", isAccept);
			return true;
		}
	}
}

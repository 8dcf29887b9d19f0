/*
 * Builds the sendFriendMail request from a target user id, a title and a body, each set as its own
 * JSON field.
 */
using System.Data;

namespace zenlara.protocol
{
	public class sendFriendMail : Protocol
	{
		public sendFriendMail() : base("sendFriendMail")
		{
		}
		public override bool Create()
		{
			return this.Create("USER-ID", "MAIL-TITLE", "MAIL-BODY");
		}
		public bool Create(string targetUserId, string title, string body)
		{
			base.Create();
			this.joRequest.SetField("targetUserId", targetUserId);
			this.joRequest.SetField("title", title);
			this.joRequest.SetField("body", body);
			return true;
		}
	}
}

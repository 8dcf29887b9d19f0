/*
 * Builds the registerAccount request from a mail address, a password, a question id and an answer,
 * each set as its own JSON field.
 */
using System.Data;

namespace zenlara.protocol
{
	public class registerAccount : Protocol
	{
		public registerAccount() : base("registerAccount")
		{
		}
		public override bool Create()
		{
			return this.Create("???", "????", 0, "????");
		}
		public bool Create(string mailAddress, string password, int questionId, string answer)
		{
			base.Create();
			this.joRequest.SetField("mailAddress", mailAddress);
			this.joRequest.SetField("password", password);
			this.joRequest.SetField("questionId", questionId);
			this.joRequest.SetField("answer", answer);
			return true;
		}
	}
}

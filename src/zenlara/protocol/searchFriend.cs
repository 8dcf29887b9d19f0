/*
 * Builds the searchFriend request and reads its reply. Create sends one targetUserId. After a
 * successful base parse, Parse reads the isSuccessSearch flag. When a non-null searchResult object
 * is present, it copies that object's six fields into a new SearchResult. ToString prints the flag
 * and, when there is one, the result block.
 */
using System.Data;
using System.Reflection;

namespace zenlara.protocol
{
	public class searchFriend : Protocol
	{
		public bool isSuccessSearch;
		public searchFriend.SearchResult searchResult;
		public searchFriend() : base("searchFriend")
		{
		}
		public override bool Create()
		{
			string targetUserId = string.Empty;
			useFriendList useFriendList = GameData.Instance._userInfo.useFriendList;
			if (useFriendList != null && useFriendList.Count > 0)
			{
				targetUserId = useFriendList[0].friendUserId;
			}
			targetUserId = "00000";
			return this.Create(targetUserId);
		}
		public bool Create(string targetUserId)
		{
			base.Create();
			this.joRequest.SetField("targetUserId", targetUserId);
			return true;
		}
		public override bool Parse(JSONObject jsonobj)
		{
			if (base.Parse(jsonobj))
			{
				// isSuccessSearch is read without a HasField check, unlike searchResult, which may
				// be absent or JSON null.
				this.isSuccessSearch = jsonobj.GetField("isSuccessSearch").b;
				if (jsonobj.HasField("searchResult"))
				{
					JSONObject field = jsonobj.GetField("searchResult");
					// When the result is absent or null, searchResult keeps whatever it held
					// before, which is null on a new instance.
					if (field != null && !field.IsNull)
					{
						this.searchResult = new searchFriend.SearchResult();
						this.searchResult.friendUserId = field.GetField("friendUserId").str;
						this.searchResult.playerName = field.GetField("playerName").str;
						// The numeric fields are cast to int, so any fractional part is dropped.
						this.searchResult.characterId = (int)field.GetField("characterId").n;
						this.searchResult.rank = (int)field.GetField("rank").n;
						this.searchResult.status = (int)field.GetField("status").n;
						this.searchResult.lastLoginMsg = field.GetField("lastLoginMsg").str;
					}
				}
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			string text = base.ToString();
			text = text + "isSuccessSearch = " + this.isSuccessSearch + "\n";
			if (this.searchResult != null)
			{
				text += "searchResult:\n";
				text += "{\n";
				text = text + " friendUserId = " + this.searchResult.friendUserId + "\n";
				text = text + " playerName = " + this.searchResult.playerName + "\n";
				text = text + " characterId = " + this.searchResult.characterId + "\n";
				text = text + " rank = " + this.searchResult.rank + "\n";
				text = text + " status = " + this.searchResult.status + "\n";
				text = text + " lastLoginMsg = " + this.searchResult.lastLoginMsg + "\n";
				text += "}\n";
			}
			return text;
		}
		/// <summary>
		/// Holds the fields of one found user, as copied by Parse.
		/// </summary>
		public class SearchResult
		{
			public string friendUserId;
			public string playerName;
			public int characterId;
			public int rank;
			public int status;
			public string lastLoginMsg;
		}
	}
}

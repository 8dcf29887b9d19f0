using System.Data;

namespace zenlara.protocol
{
	public class sellCostume : Protocol
	{
		public sellCostume() : base("sellCostume")
		{
		}
		/// <summary>
		/// Sends at most one serial: the first costume not equipped on the first character.
		/// Otherwise it sends an empty string.
		/// </summary>
		public override bool Create()
		{
			string text = string.Empty;
			userCharacterList userCharacterList = GameData.Instance._userInfo.userCharacterList;
			if (userCharacterList != null && userCharacterList.Count > 0)
			{
				userCharacter userCharacter = userCharacterList[0];
				userCostumeList userCostumeList = GameData.Instance._userInfo.userCostumeList;
				if (userCostumeList != null && userCostumeList.Count > 0)
				{
					for (int i = 0; i < userCostumeList.Count; i++)
					{
						long key = userCostumeList[i].costumeSerialNo;
						bool flag = false;
						if (userCharacter.setCostumeList != null)
						{
							foreach (long obj in userCharacter.setCostumeList)
							{
								if (key == obj)
								{
									flag = true;
									break;
								}
							}
						}
						if (!flag)
						{
							// Appended as text because the server field takes the serials as one
							// string.
							text += key;
							break;
						}
					}
				}
			}
			return this.Create(text);
		}
		public bool Create(string costumeSerialNos)
		{
			base.Create();
			this.joRequest.SetField("costumeSerialNos", costumeSerialNos);
			return true;
		}
	}
}

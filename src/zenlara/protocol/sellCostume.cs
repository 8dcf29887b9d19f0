/*
 * Builds the sellCostume request, whose costumeSerialNos field is a string. The no-argument Create
 * looks for the first costume that is not in the first character's setCostumeList, as putOnCostume
 * does. It appends that costume's serial number as text.
 */
using System.Data;

namespace zenlara.protocol
{
	public class sellCostume : Protocol
	{
		public sellCostume() : base("sellCostume")
		{
		}
		public override bool Create()
		{
			string costumeSerialNos = string.Empty;
			userCharacterList userCharacterList = GameData.Instance._userInfo.userCharacterList;
			if (userCharacterList != null && userCharacterList.Count > 0)
			{
				userCharacter userCharacter = userCharacterList[0];
				userCostumeList userCostumeList = GameData.Instance._userInfo.userCostumeList;
				if (userCostumeList != null && userCostumeList.Count > 0)
				{
					for (int i = 0; i < userCostumeList.Count; i++)
					{
						long serialNo = userCostumeList[i].costumeSerialNo;
						bool isEquipped = false;
						if (userCharacter.setCostumeList != null)
						{
							foreach (long equippedSerialNo in userCharacter.setCostumeList)
							{
								if (serialNo == equippedSerialNo)
								{
									isEquipped = true;
									break;
								}
							}
						}
						if (!isEquipped)
						{
							// The break after appending means the string holds at most one serial
							// number, for example "12345", and it stays empty when no costume
							// qualifies.
							costumeSerialNos += serialNo;
							break;
						}
					}
				}
			}
			return this.Create(costumeSerialNos);
		}
		public bool Create(string costumeSerialNos)
		{
			base.Create();
			this.joRequest.SetField("costumeSerialNos", costumeSerialNos);
			return true;
		}
	}
}

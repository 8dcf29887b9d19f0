/*
 * Builds the putOnCostume request, which pairs a character with a costume. The no-argument Create
 * picks the first character in GameData's user info. It then takes the first costume in the user's
 * costume list that is not in that character's setCostumeList and passes both serial numbers to
 * the two-argument Create.
 */
using System.Data;

namespace zenlara.protocol
{
	public class putOnCostume : Protocol
	{
		public putOnCostume() : base("putOnCostume")
		{
		}
		public override bool Create()
		{
			// Both values stay zero when there is no character, there are no costumes, or every
			// costume is already equipped, and zero is then sent as it is.
			long characterSerialNo = 0L;
			long costumeSerialNo = 0L;
			userCharacterList userCharacterList = GameData.Instance._userInfo.userCharacterList;
			if (userCharacterList != null && userCharacterList.Count > 0)
			{
				userCharacter userCharacter = userCharacterList[0];
				characterSerialNo = userCharacter.characterSerialNo;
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
							costumeSerialNo = serialNo;
							break;
						}
					}
				}
			}
			return this.Create(characterSerialNo, costumeSerialNo);
		}
		public bool Create(long characterSerialNo, long costumeSerialNo)
		{
			base.Create();
			this.joRequest.SetField("characterSerialNo", characterSerialNo);
			this.joRequest.SetField("costumeSerialNo", costumeSerialNo);
			return true;
		}
	}
}

/*
 * The user's owned characters; FindBySerialNo finds one by its serial number, not by the
 * characterId its master row shares.
 */
using zenlara;

public class userCharacterList : JSonBasedList<userCharacter> {
	public userCharacterList() : base("userCharacterList") {
	}

	public userCharacter FindBySerialNo(long serialNo) {
		return Find( (userCharacter i) => { return i.characterSerialNo == serialNo; } );
	}
};

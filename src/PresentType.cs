/// <summary>
/// Kinds of reward in distType (present box, login bonus, run result). 11, the free crystal, has
/// no name here; it shows like MAGIC_CRYSTAL.
/// </summary>
public enum PresentType
{
	MAGIC_CRYSTAL = 10,	// 魔水晶 (有償)
	CRYSTAL = 20,		// 水晶
	MAGIC = 30,			// 魔力
	CHARACTOR = 40,		// キャラクター
	COSTUME = 50,		// コスチューム
	BOOSTER = 60		// ブースター
}

/// <summary>
/// Lists eight costume sort keys; values count from zero in declaration order.
/// </summary>
public enum COSTUME_SORT_TYPE
{
	NEW,
	RARITY,
	PLUS,
	HEAD,
	TOPS,
	BTMS,
	SEX_MALE,
	SEX_FEMALE
}

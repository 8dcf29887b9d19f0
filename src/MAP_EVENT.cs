/// <summary>
/// Five map event kinds; values count from zero in declaration order.
/// </summary>
public enum MAP_EVENT
{
	JUNCTION,
	ACTION_JUMP_0,
	ACTION_JUMP_1,
	ANIMAL_ATACK_ACTIVE,
	ANIMAL_ATACK_DEACTIVE
}

/// <summary>
/// Five distance states from TOUCH to GAMEOVER, valued zero to four.
/// </summary>
public enum DISTANCE_TYPE
{
	TOUCH,
	NORMAL,
	DANGER_A,
	DANGER_B,
	GAMEOVER
}

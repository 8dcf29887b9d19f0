/// <summary>
/// One input sample handed to the gesture detectors: whether the pointer went down, came up or
/// moved while down.
/// </summary>
public class CustomInput
{
	public bool IsDown;
	public bool IsUp;
	public bool IsDrag;
}

/// <summary>
/// Confirms the name entered for a new player and sends it, as the options' name change does.
/// Cancel goes back to the name entry.
/// </summary>
public class PlayerNameInputConf : AccountChangeNameConf
{
	// Closing this shows the name entry again (top of the stack), which then finishes.
	protected override void OnNameChanged()
	{
		PlayerNameInput input = FindObjectOfType<PlayerNameInput>();
		if (input != null)
		{
			input.Finish();
		}
	}
}

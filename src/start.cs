using UnityEngine;

/// <summary>
/// Runs one step per frame: screen setup, then the title scene, then it stops.
/// </summary>
public class start : MonoBehaviour 
{
	private enum PHASE
	{
		SETUP_SCREEN,
		LOAD_TITLE,
		HALT
	}

	private PHASE phase = PHASE.SETUP_SCREEN;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (phase)
		{
			case PHASE.SETUP_SCREEN:
				// The phase moves forward before the call, so each step runs only once.
				phase = PHASE.LOAD_TITLE;
				Main.Instance.SetupScreenSize( );
				break;
			
			case PHASE.LOAD_TITLE:
				phase = PHASE.HALT;
				Application.LoadLevel( "title" );
				break;
		}
	}
}

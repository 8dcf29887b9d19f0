// The host's builder for the event scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildEvent()
	{
		Kit.BeginScene();
		Popup();
	}
}

// The host's builder for the game scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildGame()
	{
		Kit.BeginScene();
		Popup();
	}
}

// The host's builder for the menu scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildMenu()
	{
		Kit.BeginScene();
		Popup();
	}
}

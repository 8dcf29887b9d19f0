// The host's builder for the intro scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildIntro()
	{
		Kit.BeginScene();
		Popup();
	}
}

// The host's builder for the debug scene.
using UnityEngine;

public static partial class Scenes
{
	static void BuildDebug()
	{
		Kit.BeginScene();
		Popup();
	}
}

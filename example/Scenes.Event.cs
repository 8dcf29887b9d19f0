// The host's builder for the event scene: the controller with its message window (text, touch icon)
// and fade, and under the cut folder one cut per script the host gives (eventScripts), named Cut1,
// Cut2, ... (NEXT=CUT2 goes to the second), the first being where the event starts. Each cut holds
// its script as the scene file would (a TextAsset), two objects (ACTIVE=0/1) and two cameras
// (CAMERA=0/1, the first on).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The event's script, one text per cut: the host's input.
	public static string[] eventScripts = new string[0];

	static void BuildEvent()
	{
		Kit.BeginScene();
		Popup();
		Canvas canvas = Kit.Make<Canvas>("Canvas");
		EventSceneController controller = Kit.Object("EventSceneController").AddComponent<EventSceneController>();
		controller.waitScript = 0.05f;
		controller.window = Kit.Object("Window", canvas.transform);
		controller.textOutput = Kit.Make<Text>("Text", controller.window.transform);
		controller.iconTouch = Kit.Object("IconTouch", controller.window.transform);
		controller.fadeout = Kit.Make<Image>("Fade", canvas.transform);
		controller.fadeout.color = new Color(0f, 0f, 0f, 0f);

		controller.cutFolder = Kit.Object("Cuts");
		for (int i = 0; i < eventScripts.Length; i++) {
			EventSceneCut cut = Kit.Object("Cut" + (i + 1), controller.cutFolder.transform).AddComponent<EventSceneCut>();
			cut.scriptAsset = new TextAsset(eventScripts[i]);
			cut.objects = new GameObject[] { Kit.Object("Object0", cut.transform), Kit.Object("Object1", cut.transform) };
			cut.cameras = new Camera[2];
			for (int c = 0; c < 2; c++) {
				cut.cameras[c] = Kit.Object("Camera" + c, cut.transform).AddComponent<Camera>();
				cut.cameras[c].gameObject.SetActive(c == 0);
			}
			if (i == 0) controller.firstCut = cut;
		}
	}
}

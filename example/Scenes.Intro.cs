// The host's builder for the intro scene: the scrolling story text, the replay and skip buttons (hidden
// until the text ends / the download is done), the download gauge and the popup layer.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildIntro()
	{
		Kit.BeginScene();
		Popup();
		Kit.Make<IntroSceneController>("IntroSceneController");
		Intro intro = Kit.Make<Intro>("Intro");
		Kit.Set(intro, "bgm", "rq_bgm_main");
		intro.endTime = 20f;
		// The text starts below the screen and scrolls up to y 0.
		Text text = (Text)Kit.Get(intro, "txtIntro");
		text.text = "遠い昔、森と草原の国に動物たちと暮らす人々がいました。\nある日、森の奥から不思議な光が現れ……";
		text.transform.localPosition = new Vector3(0f, -1850f, 0f);
		Button again = (Button)Kit.Get(intro, "btnAgain");
		Kit.Make<Text>("Text", again.transform).text = "もう一度";
		again.gameObject.SetActive(false);
		Button skip = (Button)Kit.Get(intro, "btnSkip");
		Kit.Make<Text>("Text", skip.transform).text = "SKIP";
		skip.gameObject.SetActive(false);
	}
}

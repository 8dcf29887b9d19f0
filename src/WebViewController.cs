using UnityEngine;

/// <summary>
/// Shows a web page for the menus. Plain stand-in of the in-app web view: the page opens in the
/// system browser.
/// </summary>
public class WebViewController : MonoBehaviour
{
	public void Show(string title, string url)
	{
		Debug.Log("WebView : " + title);
		Application.OpenURL(url);
	}
}

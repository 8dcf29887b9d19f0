/*
 * Menu screen with two tabbed pages: synthesis (page 0) and selling (page 1). Showing it always
 * resets to page 0. On the first visit only, it opens a help web view and records in GameData that
 * the help was seen, so it is not shown again. Tabs switch pages with a button sound, and back
 * returns to the home scene.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;

public class MenuCostume : MonoBehaviour
{
	public CostumeSynthesis pageSynthesis;
	public CostumeSell pageSell;

	public UITabGroup tabGroup;

	private COSTUME_SORT_TYPE sortType;
	private readonly string COSTUME_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/synthesis.html";

	// Use this for initialization
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Show(bool b)
	{
		this.gameObject.SetActive(b);

		if (b) {
			this.SetupPage(0);
			FirstDescription ();
		}
	}

	/// <summary>
	/// The flag is set and saved even when no WebViewController is found, so in that case the help
	/// is skipped for good.
	/// </summary>
	private void FirstDescription() {
		if (!GameData.Instance.isFirst [(int)GameData.FirstDescription.description_Costume]) {
			WebViewController webview = FindObjectOfType<WebViewController> ();
			if (webview != null)
				webview.Show ("衣装合成・売却", COSTUME_DESCRIPTION_URL);
			GameData.Instance.isFirst [(int)GameData.FirstDescription.description_Costume] = true;
			GameData.Instance.SaveDescription ((int)GameData.FirstDescription.description_Costume);
		
		}
	}

	/// <summary>
	/// Exactly one page ends up visible, and both pages receive this menu as their owner.
	/// </summary>
	private void SetupPage(int page) {
		tabGroup.Set (page);
		pageSynthesis.Show (this, page == 0);
		pageSell.Show (this, page == 1);
	}

	public void OnTab(int page)
	{
		AudioManager.Instance.PlayButtonSE();
		this.SetupPage(page);
	}

	public void OnBack()
	{
		FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.HOME);
	}
}

/*
 * Menu screen button handlers. Each handler first plays a button or cancel sound through
 * AudioManager. Most handlers then ask the MenuPopup singleton to open a window or web page, or to
 * close this menu. The title button loads the title scene through StartScreen instead.
 */
using UnityEngine;

/// <summary>
/// メニュー表示部分の処理
/// </summary>
public class MenuMenu : MonoBehaviour
{
    /// <summary>
    /// Opened by OnSupport. Because it is passed with a null parent, AddChild places it under the
    /// popup root and stacks it, so this menu is hidden until the form is closed.
    /// </summary>
    [SerializeField]
    public GameObject prefabSupportForm;

	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnClose()
    {
        AudioManager.Instance.PlayCancelSE();
        // Close destroys this menu. If the menu was on the popup's stack, Close re-shows the
        // window beneath it.
        MenuPopup.Instance.Close(gameObject);
    }

    /// <summary>
    /// お知らせボタンを押した
    /// </summary>
    public void OnNews()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowNews();
    }

    /// <summary>
    /// ログインボーナスボタンを押した
    /// </summary>
    public void OnLoginBox()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowLoginBox();
    }

    /// <summary>
    /// プレゼントボックスボタンを押した
    /// </summary>
    public void OnPresentBox()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowPresentBox();
    }

    public void OnWeb()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowWeb();
    }

    public void OnOption()
    {
        AudioManager.Instance.PlayButtonSE();
        // ShowOption is static and locates the popup by scene search rather than through Instance.
        MenuPopup.ShowOption();
    }

    public void OnBook()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowBook();
    }

    public void OnHelp()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowHelp();
    }

    public void OnSupport()
    {
        AudioManager.Instance.PlayButtonSE();
        // Unlike the other buttons, this opens a local prefab instead of a named MenuPopup page.
        MenuPopup.Instance.AddChild(null, prefabSupportForm);
    }

    public void OnTitle()
    {
        AudioManager.Instance.PlayButtonSE();
        StartScreen.CloseAndLoad(Main.SCENE.TITLE);
    }
}

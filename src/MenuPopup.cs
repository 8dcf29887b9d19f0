/*
 * Popup window manager for the menu scene. AddChild instantiates a prefab under a parent. When
 * that parent is the popup's own object, the new window is pushed onto goStack and the previous
 * top window is deactivated; Close destroys a window and reactivates the new top. The dark
 * backdrop is shown whenever the stack is not empty. Dialogs marked topmost go under toplayer and
 * are never stacked. Web pages are routed to the scene's WebViewController. Static helpers locate
 * the popup by scene search and hand data to the spawned window's component. goStack is created in
 * Start, so stacking calls need Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using zenlara;

/// <summary>
/// ポップアップメニュー
/// </summary>
public class MenuPopup : MonoBehaviour
{
    /// <summary>
    /// Backdrop that Update turns on exactly when goStack holds at least one window.
    /// </summary>
    public GameObject dark;

    public GameObject prefabMenu;
    public GameObject prefabShopMagicCrystal;
    public GameObject prefabShopCrystal;
    public GameObject prefabRecoverActionPoint;
    public GameObject prefabLoginBonus;
    public GameObject prefabMission;
    public GameObject prefabPresentBox;
    public GameObject prefabInGameQuest;

    /// <summary>
    /// Parent for topmost dialogs. Its children are not pushed onto goStack, so they do not hide
    /// the current window and CloseAll leaves them in place.
    /// </summary>
    public GameObject toplayer;

    public GameObject prefabPlayerNameInput;
    public GameObject prefabPlayerNameInputConf;
    public GameObject prefabAgreementConf; // 利用規約の確認

    public DialogOK prefabDialogOK;
    public DialogOKCancel prefabDialogOkCancel;
    public DialogNetError prefabDialogNetError;

    public GameObject prefabOption;

    public GameObject prefabAccountIDConfirm;
    public GameObject prefabAccountChangeName;
    public GameObject prefabAccountChangeNameConfirm;
    public GameObject prefabAccountChangeNameComplete;

    public GameObject prefabAccountChangePassword;
    public GameObject prefabAccountChangePasswordConf;
    public GameObject prefabAccountChangePasswordComplete;

    public GameObject prefabAccountRegistration;
    public GameObject prefabAccountRegistrationConfirm;
    public GameObject prefabAccountRegistrationComplete;

    public GameObject prefabAcountTakeover;

    public GameObject prefabCharacterSelect;

    public GameObject prefabCharacterUnlock;

    public CharacterDetail prefabCharacterDetail;
    public CharacterCostumeDetail prefabCharacterCostumeDetail;

    public AuctionDetailHistory prefabAuctionDetailHistory;

    /// <summary>
    /// Windows opened directly under this object, oldest first. Only the last entry is kept active.
    /// </summary>
    private List<GameObject> goStack;

    static private MenuPopup _instance = null;
    static public MenuPopup Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The first instance becomes _instance. Any later copy destroys its own GameObject
    /// immediately, so Instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (_instance != null)
        {
            DestroyImmediate(gameObject.transform.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    void Start()
    {
        goStack = new List<GameObject>();
    }

    void Update()
    {
        dark.SetActive(goStack.Count > 0);
    }

    /// <summary>
    /// Instantiates the component's GameObject through the non-generic overload and returns the T
    /// on the new copy, or null if nothing was created.
    /// </summary>
    public T AddChild<T>(GameObject parent, T prefab) where T: MonoBehaviour
    {
        GameObject go = this.AddChild(parent, prefab.gameObject);
        if (go != null)
        {
            return go.GetComponent<T>();
        }

        return null;
    }

    public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // A null parent means the popup root, so the new window is stacked.
        if (parent == null)
        {
            parent = gameObject;
        }

        GameObject go = zenlara.Utility.Instantiate(prefab, parent);
        if (go != null && parent != null)
        {
            // The copy takes the parent's layer. SetActive(true) also covers prefabs stored
            // inactive.
            go.layer = parent.layer;
            go.SetActive(true);

            // Only windows at the root are stacked. Example: with the menu open, opening the
            // options hides the menu and the stack becomes [menu, options]; closing the options
            // shows the menu again.
            if (parent == this.gameObject)
            {
                if (goStack.Count > 0)
                {
                    goStack[goStack.Count - 1].SetActive(false);
                }
                goStack.Add(go);
            }
        }

        return go;
    }

    public void Close(GameObject go)
    {
        // The object is destroyed first. Remove returns false for objects that are not stacked,
        // such as topmost dialogs, and then no other window is reactivated.
        DestroyImmediate(go);

        if (goStack.Remove(go))
        {
            if (goStack.Count > 0)
            {
                goStack[goStack.Count - 1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Closes the oldest stacked window that carries a component T. The break is needed because
    /// Close changes goStack while the foreach is still running over it.
    /// </summary>
    public void Close<T>()
    {
        if (goStack != null)
        {
            foreach (GameObject go in goStack)
            {
                T comp = go.GetComponent<T>();
                if (comp != null)
                {
                    Close(go);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The popup is found by scene search rather than through this instance. Every stacked window
    /// is destroyed and the stack emptied; toplayer dialogs and unstacked children stay.
    /// </summary>
    public void CloseAll()
    {
        MenuPopup p = FindObjectOfType<MenuPopup>();
        if (p != null && p.goStack != null)
        {
            foreach (GameObject go in p.goStack) {
                DestroyImmediate (go);
            }
            p.goStack.Clear();
        }
    }

    /// <summary>
    /// Show and Hide toggle the whole popup object, stacked windows included.
    /// </summary>
    public void Show()
    {
        transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// メニューを開く
    /// </summary>
    public void ShowMenu()
    {
        AddChild(transform.gameObject, prefabMenu);
    }

    /// <summary>
    /// ログインボーナスを開く
    /// </summary>
    public void ShowLoginBox()
    {
        AddChild(transform.gameObject, prefabLoginBonus);
    }

    public void ShowMission()
    {
        AddChild(transform.gameObject, prefabMission);
    }

    /// <summary>
    /// プレゼントボックスを開く
    /// </summary>
    public void ShowPresentBox()
    {
        AddChild(transform.gameObject, prefabPresentBox);
    }

    public void ShowBook()
    {
    }

    public delegate void OnOkDelegate();
    public delegate void OnOkCancelDelegate(bool yes);
    /// <summary>
    /// With topmost true (the default) the dialog goes under toplayer and is not stacked. With
    /// false it is stacked and hides the current top window.
    /// </summary>
    public void ShowDialogOK(string title, string text, OnOkDelegate onOK = null, bool topmost = true)
    {
        GameObject parent = this.gameObject;
        if (topmost) {
            parent = this.toplayer;
        }

        GameObject go = AddChild(parent, prefabDialogOK.gameObject);
        go.GetComponent<DialogOK>().Show(title, text, onOK);
    }

    public void ShowDialogOKCancel(string title, string text, OnOkCancelDelegate onOkCancel = null, bool topmost = true)
    {
        GameObject parent = transform.gameObject;
        if (topmost) {
            parent = this.toplayer;
        }

        // The generic AddChild returns the DialogOKCancel component, so Show runs only if the copy
        // was created.
        DialogOKCancel comp = this.AddChild(parent, prefabDialogOkCancel);
        if (comp != null)
        {
            comp.Show(title, text, onOkCancel);
        }
    }

    /// <summary>
    /// Popups report their result as an int through this delegate.
    /// </summary>
    public delegate void OnFinishDelegate(int ret);
    // The values popups pass to OnFinishDelegate.
    public enum RESULT { CANCEL = 0, OK = 1 }
    /// <summary>
    /// API error dialogs always go under toplayer and never hide or join the stacked windows.
    /// </summary>
    public void ShowAPIErrorDialog(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol, OnFinishDelegate onFinish = null)
    {
        GameObject parent = this.toplayer;
        DialogNetError comp = this.AddChild(parent, prefabDialogNetError);
        if (comp != null)
        {
            comp.SetData(result, protocol, onFinish);
        }
    }

    /// <summary>
    /// Each web page helper follows the same pattern: it looks up a URL by type in the master data
    /// URL list and shows it with a fixed title in the scene's WebViewController. No popup window
    /// is stacked.
    /// </summary>
    public void ShowWeb()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.TOP);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("公式サイト", url);
    }

    public void ShowNews()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.NEWS);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("お知らせ", url);
    }

    public void ShowHelp()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.HELP);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("ヘルプ", url);
    }

    public void ShowSupport()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.SUPPORT);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("サポート", url);
    }

    public void ShowAboutAuction()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.ABOUT_AUCTION);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("オークション説明", url);
    }

    public void ShowAboutGacha()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.ABOUT_GACHA);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("ガチャ確率", url);
    }

    public void ShowRegalTokutei()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.REGAL_TOKUTEI);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("特定商取引法に基づく表示", url);
    }

    public void ShowRegalSikin()
    {
        string url = MasterData.Instance.mstUrlList.GetUrl(mstUrl.URLTYPE.REGAL_SIKIN);
        WebViewController webView = FindObjectOfType<WebViewController>();
        webView.Show("資金決済法に基づく表示", url);
    }

    /// <summary>
    /// 魔晶石ショップを表示する
    /// </summary>
    public void ShowShopMagicCrystal()
    {
        // Shop and recovery windows open at the root, so they are stacked over the current window.
        AddChild(transform.gameObject, prefabShopMagicCrystal);
    }

    /// <summary>
    /// 水晶ショップを表示する
    /// </summary>
    public void ShowShopCrystal()
    {
        AddChild(transform.gameObject, prefabShopCrystal);
    }

    /// <summary>
    /// 行動力回復画面を表示する
    /// </summary>
    public void showRecoverActionPoint()
    {
        AddChild(transform.gameObject, prefabRecoverActionPoint);
    }


    /// <summary>
    /// Each static helper finds the popup by FindObjectOfType rather than Instance, and does
    /// nothing if no popup exists in the scene.
    /// </summary>
    static public void ShowOption()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabOption);
        }
    }

    static public void ShowAccountPlayerId()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountIDConfirm);
        }
    }

    static public void ShowAccountTakeover()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAcountTakeover);
        }
    }

    static public void ShowAccountRegistration()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountRegistration);
        }
    }

    /// <summary>
    /// Stacks the confirm window and passes the registration inputs to its SetData.
    /// </summary>
    static public void ShowAccountRegistrationConfirm(string mailAddress, string password, int questionId, string answer)
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            GameObject go = comp.AddChild(comp.transform.gameObject, comp.prefabAccountRegistrationConfirm);
            if (go != null)
            {
                go.GetComponent<AccountRegistrationConfirm>().SetData(mailAddress, password, questionId, answer);
            }
        }
    }

    static public void ShowAccountRegistrationComplete()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountRegistrationComplete);
        }
    }

    static public void ShowAccountChangeName()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangeName);
        }
    }

    static public void ShowAccountChangeNameConfirm(string playerName)
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            GameObject go = comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangeNameConfirm);
            if (go != null)
            {
                go.GetComponent<AccountChangeNameConf>().SetData(playerName);
            }
        }
    }

    static public void ShowAccountChangeNameComplete()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangeNameComplete);
        }
    }

    static public void ShowAccountChangePassword()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangePassword);
        }
    }

    /// <summary>
    /// Stacks the password confirm window and hands it the old and new passwords.
    /// </summary>
    static public void ShowAccountChangePasswordConfirm(string mailAddress, string oldPassword, string newPassword)
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            GameObject go = comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangePasswordConf);
            if (go != null)
            {
                go.GetComponent<AccountChangePasswordConf>().SetData(oldPassword, newPassword);
            }
        }
    }

    static public void ShowAccountChangePasswordComplete()
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            comp.AddChild(comp.transform.gameObject, comp.prefabAccountChangePasswordComplete);
        }
    }

    /// <summary>
    /// プレイヤー名入力を表示
    /// </summary>
    /// <param name="onFinish"></param>
    static public void ShowPlayerNameInput(OnFinishDelegate onFinish)
    {
        GameObject go = null;

        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            go = comp.AddChild(comp.transform.gameObject, comp.prefabPlayerNameInput);

            if (go != null)
            {
                go.GetComponent<PlayerNameInput>().SetDelegate(onFinish);
            }
        }
    }

    /// <summary>
    /// プレイヤー名確認を表示
    /// </summary>
    /// <param name="playerName"></param>
    static public void ShowPlayerNameInputConf(string playerName)
    {
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            GameObject go = comp.AddChild(comp.transform.gameObject, comp.prefabPlayerNameInputConf);
            if (go != null)
            {
                go.GetComponent<PlayerNameInputConf>().SetData(playerName);
            }
        }
    }

    /// <summary>
    /// 利用規約の確認
    /// </summary>
    /// <param name="onFinish"></param>
    static public void ShowAgreementConf(OnFinishDelegate onFinish)
    {
        GameObject go = null;

        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            go = comp.AddChild(comp.transform.gameObject, comp.prefabAgreementConf);

            if (go != null)
            {
                go.GetComponent<AgreementConf>().SetDelegate(onFinish);
            }
        }
    }

    /// <summary>
    /// インクエスト画面を開く
    /// </summary>
    public void ShowInGameQuest()
    {
        // A null parent puts the quest window on the popup stack.
        AddChild(null, prefabInGameQuest);
    }

    /// <summary>
    /// Returns the stacked window, or null if no popup exists or nothing was created.
    /// </summary>
    static public GameObject showCharacterSelect(long charaSerial)
    {
        GameObject go = null;
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            go = comp.AddChild(comp.transform.gameObject, comp.prefabCharacterSelect);
            if (go != null)
            {
                // A sizeDelta of zero makes the rect exactly the size its anchors span.
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                go.GetComponent<CharacterSelect>().Show(charaSerial);
            }
        }

        return go;
    }
	
    /// <summary>
    /// Stacks the unlock window, zeroes its sizeDelta like the character select window, and passes
    /// the id and callback to it.
    /// </summary>
    static public GameObject showCharacterUnlock(int characterId, OnFinishDelegate onFinish)
    {
        GameObject go = null;
        MenuPopup comp = FindObjectOfType<MenuPopup>();
        if (comp != null)
        {
            go = comp.AddChild(comp.transform.gameObject, comp.prefabCharacterUnlock);
            if (go != null)
            {
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                go.GetComponent<CharacterUnlock>().SetData(characterId, onFinish);
            }
        }

        return go;
    }


    /// <summary>
    /// キャラクター詳細表示
    /// </summary>
    /// <param name="user"></param>
    /// <param name="mst"></param>
    public CharacterDetail showCharacterDetail(userCharacter user, mstCharacter mst)
    {
        // Created with Utility.Instantiate directly, not AddChild. The detail is therefore not
        // stacked, hides no window, and has its layer and active state left as the prefab has
        // them.
        CharacterDetail comp = zenlara.Utility.Instantiate(this.prefabCharacterDetail, gameObject);
        if (comp != null)
        {
            comp.SetData(user, mst);
        }

        return comp;
    }

    public CharacterCostumeDetail showCharacterCostumeDetail(long costumeSno)
    {
        // Like the character detail, this window is not stacked.
        CharacterCostumeDetail comp = zenlara.Utility.Instantiate(this.prefabCharacterCostumeDetail, gameObject);
        if (comp != null)
        {
            comp.Show(costumeSno);
        }

        return comp;
    }

    /// <summary>
    /// オークション取引量を表示する
    /// </summary>
    /// <param name="costumeId"></param>
    /// <param name="plusType"></param>
    public void ShowAuctionDetailHistory(int costumeId, int plusType)
    {
        // A null parent stacks the history window over the current one.
        AuctionDetailHistory comp = this.AddChild(null, prefabAuctionDetailHistory);
        if (comp != null)
        {
            comp.SetData(costumeId, plusType);
        }
    }
}

/*
 * Keeps the menu header in step with user data and animates a side menu. Update polls userData
 * every frame and rewrites a label only when its cached value has changed. It also moves the side
 * menu toward its open or closed offset at a fixed speed. OnMenuOn and OnMenuOff only flip menuOn,
 * while OpenSideMenu and CloseSideMenu also snap the menu into place. The side-menu buttons switch
 * scenes or open shop popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHeader : MonoBehaviour
{
	private const float MENU_OFF_POS = 0;
	private const float MENU_ON_POS = -640;

    public RectTransform sideMenuTransform;
    public GameObject BtnMenuOn;
    public GameObject BtnMenuOff;

    public GameObject APView;

    public Text textMagicCrystal;
    public Text textCrystal;
    public Text textAction;
    public Text textMagic;

    private Vector3 sideMenuDefaultPos;
    private float sideMenuOffsetY;
    private bool menuOn = false;

    /// <summary>
    /// The caches start at -1, so the first check differs from any non-negative value and writes
    /// every label.
    /// </summary>
    private int apNow = -1;
    private int apMax = -1;
    private int magic = -1;
    private int magicCrystal = -1;
    private int crystal = -1;

    void Start()
    {
        this.menuOn = false;
        // The starting local position is the base that the offset is added to on the y axis.
        this.sideMenuDefaultPos = sideMenuTransform.localPosition;
        this.sideMenuOffsetY = MENU_OFF_POS;
        this.UpdateState(true);
        this.UpdateSideMenu(true);

        Debug.Log("MenuHeader : Tutrial : " + Main.Instance.IsTutrial());
        // Both toggle buttons are disabled while Main reports a tutorial; this is checked only
        // once, in Start.
        BtnMenuOn.GetComponent<Button>().interactable = !Main.Instance.IsTutrial();
        BtnMenuOff.GetComponent<Button>().interactable = !Main.Instance.IsTutrial();
    }

    void Update()
    {
        this.UpdateState(false);
        this.UpdateSideMenu(false);
    }

    void UpdateState(bool immidiate)
    {
        userData userData = GameData.Instance._userData;
        // No label is written until userData has been initialised.
        if (userData.isInited)
        {
            if(apNow != userData.actionPoint || apMax != userData.maxActionPoint)
            {
                apNow = userData.actionPoint;
                apMax = userData.maxActionPoint;
                // AP above the maximum is wrapped in a color tag; e.g. 25/20 colors the 25.
                if(apNow > apMax)
                {
                    // 超えているなら、色を変える.
                    textAction.text = "<color=#00ff00ff>" + apNow.ToString() + "</color>" + "/" + apMax.ToString();
                }
                else
                {
                    textAction.text = apNow.ToString() + "/" + apMax.ToString();
                }
            }

            if (magicCrystal != userData.magicCrystal)
            {
                magicCrystal = userData.magicCrystal;
                textMagicCrystal.text = magicCrystal.ToString("#,0");
            }
            if (crystal != userData.crystal)
            {
                crystal = userData.crystal;
                textCrystal.text = crystal.ToString("#,0");
            }
            if (magic != userData.prepaidMagicPower)
            {
                magic = userData.prepaidMagicPower;
                textMagic.text = magic.ToString("#,0");
            }
        }
    }
    
    /// <summary>
    /// Immediate mode snaps the offset to its end value. Otherwise the offset moves 10240 units per
    /// second and is clamped. Example at 60 fps: about 170.7 units per frame, so going from 0 to
    /// -640 takes four frames. The transform is written only when the offset changed, but the
    /// buttons are toggled on every call.
    /// </summary>
    void UpdateSideMenu(bool immidiate)
    {
        float fromValue = this.sideMenuOffsetY;
        if (immidiate)
        {
            this.sideMenuOffsetY = this.menuOn ? MENU_ON_POS : MENU_OFF_POS;
        }
        else if (this.menuOn)
        {
            this.sideMenuOffsetY -= 1024f * 10f * Time.deltaTime;
            if (this.sideMenuOffsetY < MENU_ON_POS)
            {
                this.sideMenuOffsetY = MENU_ON_POS;
            }
        }
        else
        {
            this.sideMenuOffsetY += 1024f * 10f * Time.deltaTime;
            if (this.sideMenuOffsetY > MENU_OFF_POS)
            {
                this.sideMenuOffsetY = MENU_OFF_POS;
            }
        }
        if (fromValue != this.sideMenuOffsetY)
        {
            Vector3 pos = new Vector3(this.sideMenuDefaultPos.x, this.sideMenuDefaultPos.y + this.sideMenuOffsetY, this.sideMenuDefaultPos.z);
            this.sideMenuTransform.localPosition = pos;
        }
        // Only one of the two toggle buttons is active at a time, matching menuOn.
        this.BtnMenuOn.SetActive (this.menuOn);
        this.BtnMenuOff.SetActive (!this.menuOn);
    }

    public void OnMenuOn()
    {
        AudioManager.Instance.PlayButtonSE();
        this.menuOn = true; 
    }
    public void OnMenuOff()
    {
        AudioManager.Instance.PlayCancelSE();
        this.menuOn = false;
    }

    /// <summary>
    /// Snaps closed with no sound and no slide, unlike OnMenuOff.
    /// </summary>
    public void CloseSideMenu()
    {
        this.menuOn = false;
        this.UpdateSideMenu(true);
    }

    public void OpenSideMenu()
    {
        this.menuOn = true;
        this.UpdateSideMenu(true);
    }

    public void OnSideMenuAuction()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.AUCTION); // もっとスマートにできないものか.
    }

    public void OnSideMenuCharactor()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.CHARACTOR); // もっとスマートにできないものか.
    }

    public void OnSideMenuGacha()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.GACHA); // もっとスマートにできないものか.
    }

    public void OnSideMenuFriend()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.FRIEND); // もっとスマートにできないものか.
    }

    public void OnSideMenuCostume()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject.FindObjectOfType<MenuSceneController>().SetScene(MenuSceneController.SCENE.COSTUME); // もっとスマートにできないものか.
    }
    
    public void OnShopMagicCrystal()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowShopMagicCrystal();
    }

    public void OnShopCrystal()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.ShowShopCrystal();
    }

    public void OnShopAP()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.showRecoverActionPoint();
    }
    
    public void ShowAPView(bool b)
    {
        this.APView.SetActive(b);
    }
}

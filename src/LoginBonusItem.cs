/*
 * Shows one login bonus cell for a userLoginBonus entry. It picks the reward icon from distType
 * through AssetDataBank, sets the get icon's alpha from loginType, hides both get icons, writes
 * the day and count texts, and hands loginType to the animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusItem : MonoBehaviour
{
    public Text textLoginCnt;
    public Text textDistCnt;
    public Image iconItem;
    public Image iconGet;
    public Image iconGetEff;
    public Animator animator;
    userLoginBonus data;


	// Use this for initialization
	void Awake ()
    {
	}

    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetData(userLoginBonus data)
    {
        this.data = data;

        // The three currency types use a fixed icon with id 0; character, costume and booster
        // icons are looked up by distId. Any other type leaves iconItem unchanged.
        switch (data.distType)
        {
            case (int)PresentType.MAGIC_CRYSTAL:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC_CRYSTAL, 0, this.iconItem);
                break;

            case (int)PresentType.CRYSTAL:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_CRYSTAL, 0, this.iconItem);
                break;

            case (int)PresentType.MAGIC:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC, 0, this.iconItem);
                break;

            case (int)PresentType.CHARACTOR:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.CHARACTOR, data.distId, this.iconItem);
                break;

            case (int)PresentType.COSTUME:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, data.distId, this.iconItem);
                break;

            case (int)PresentType.BOOSTER:
                AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.BOOSTER, data.distId, this.iconItem);
                break;
        }

        // Days received before today (loginType 1) draw the get icon at half alpha.
        Color c = this.iconGet.color;
        c.a = data.loginType == 1 ? 0.5f : 1f;
        this.iconGet.color = c;
        // Both get icons start inactive here, and the alpha set above applies whenever they are
        // turned on.
        iconGet.gameObject.SetActive(false);
        iconGetEff.gameObject.SetActive(false);

        // For example, loginCnt 3 and distCnt 10 give "3回目" and "×10".
        textLoginCnt.text = data.loginCnt + "回目";
        textDistCnt.text = "×" + data.distCnt.ToString();

        // The parameter name must match the animator controller exactly as spelled.
        animator.SetInteger("satamp_type", data.loginType);
    }
}

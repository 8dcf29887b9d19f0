/*
 * Draws one costume card: the costume icon, a background and icon chosen by rarity, a wear-type
 * icon, a "+N" value and badges for new, checked, equipped and protected. SetData stores the
 * values and looks up rarity and wear type in master data. It then calls UpdateView, which loads
 * the sprites, sets the text and refreshes colors and badges. UpdateView also sets a flag so that
 * Update repaints the colors once more on the next frame. Taps and long taps are forwarded to
 * delegates that the owner assigns.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuctionItem : MonoBehaviour
{
    // コスチュームアイコン
    public Image iconCostume;
    public Image card_costume_bg;
    public Image card_costume_icon;
    public Image card_costume_weartype;

    // 錬成値テキスト
    public Text textPlus;

    public GameObject iconNew;

    // 選択チェックアイコン
    public GameObject iconCheck;

    // 装備中アイコン
    public GameObject iconEquip;

    public GameObject iconProtect;

    // 錬成値
    int plus = 0;

    /// <summary>
    /// Defaults of 1 are kept when the costume is not found in master data. Loaders take the value
    /// minus 1, so type 1 maps to index 0.
    /// </summary>
    int rarityType = 1;
    int wearType = 1;

    bool isNew = false;
    bool isEquip = false;
    bool isProtect = false;

    public delegate void OnClickDelegate();

    // クリックされた時に呼び出されるメソッド
    public OnClickDelegate onClick = null;

    public OnClickDelegate onLongtap = null;

    // 有効色
    public Color colorEnable;

    // 無効色
    public Color colorDisable;

    // カードID
    public int costumeId { get; private set; }

    // 選択状態
    public bool isChecked { get; set; }

    public bool isDisabled { get; set; }

    /// <summary>
    /// Set by UpdateView and cleared by Update after one repaint.
    /// </summary>
    bool forceUpdateColor = false;

    void Start()
    {
    }

    void Update ()
    {
        if (forceUpdateColor)
        {
            forceUpdateColor = false;
            UpdateColor();
        }
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }

    public void UpdateColor()
    {
        MaskableGraphic[] graphics = gameObject.GetComponentsInChildren<MaskableGraphic>();
        foreach (MaskableGraphic graphic in graphics)
        {
            // The check badge keeps its own color while the rest of the card is tinted.
            if (graphic.gameObject != iconCheck)
            {
                // A card that is either checked or disabled is drawn in colorDisable.
                graphic.color = (isDisabled || isChecked) ? colorDisable : colorEnable;
            }
        }
    }

    public void UpdateIcon()
    {
        iconNew.SetActive(isNew);
        iconCheck.SetActive(isChecked);
        iconEquip.SetActive(isEquip);
        iconProtect.SetActive(isProtect);
    }

    public void UpdateView()
    {
        AssetDataBank assetDataBank = AssetDataBank.Instance;
        if (assetDataBank != null)
        {
            assetDataBank.GetIcon(AssetDataBank.ICON_TYPE.COSTUME, costumeId, iconCostume);

            // For example, rarityType 3 loads background and icon index 2.
            assetDataBank.LoadCardCostumeBG(rarityType - 1, card_costume_bg);
            assetDataBank.LoadCardCostumeIcon(rarityType - 1, card_costume_icon);
            assetDataBank.LoadCardCostumeWearIcon(wearType - 1, card_costume_weartype);
        }
        textPlus.text = "+" + plus;
        textPlus.gameObject.SetActive(true);
        
        UpdateColor();
        UpdateIcon();

        forceUpdateColor = true;
    }

    public void SetData(int costumeId,
        int plus,
        bool isNew = false,
        bool isEquip = false,
        bool isProtect = false,
        bool isChecked = false,
        bool isDisabled = false
        )
    {
        this.costumeId = costumeId;
        this.plus = plus;
        this.isNew = isNew;
        this.isEquip = isEquip;
        this.isProtect = isProtect;
        this.isChecked = isChecked;
        this.isDisabled = isDisabled;

        mstCostumeList costumeList = MasterData.Instance.mstCostumeList;
        // Without a master list, or if the id is not found, rarity and wear type keep their
        // previous values.
        if (costumeList != null)
        {
            mstCostume costume = costumeList.FindById(costumeId);
            if (costume != null)
            {
                rarityType = costume.rarityType;
                wearType = costume.wearType;
            }
        }

        UpdateView();
    }

    public void OnClick()
    {
        // If no delegate is assigned, a tap does nothing.
        if (onClick != null)
        {
            onClick();
        }
    }

    public void OnLongTap()
    {
        if (onLongtap != null)
        {
            onLongtap();
        }
    }
}

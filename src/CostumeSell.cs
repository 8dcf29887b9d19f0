/*
 * Screen for selling costumes for magic power. Show hooks the shared CostumeList's handlers and
 * rebuilds it with equipped and protected costumes disabled. Taps toggle selection up to
 * MAX_SEELECT items, and each frame Update copies the list's counts and price into the labels.
 * OnSell asks for confirmation when the checked items include upgraded or high-rarity ones and
 * runs again after each OK. It refuses a sale that would push magic power past 99,999,999;
 * otherwise it opens the confirm dialog with a pipe-joined list of serial numbers, and the
 * dialog's completion rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;



public class CostumeSell : MonoBehaviour {

    public GameObject prefabCharacterSort;
    public GameObject prefabConfirmDialog;

    public Text textSelect;
    public Text textCount;
    public Text textPrice;
    public Button buttonSell;

    MenuCostume menuCostume;

    public CostumeList costumeList;

    static int MAX_SEELECT = 10;

    bool isRarityItemConfirmed; //希少レアレリティのアイテム売却確認済み
    bool isStrengtheningItemConfirmed; //強化済みレリティのアイテム売却確認済み
    /// <summary>
    /// Set while a list rebuild is running, so that Update hides the indicator once the list is no
    /// longer busy.
    /// </summary>
    bool isListUpdating;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (costumeList != null)
        {
            if (isListUpdating && ! costumeList.isBusy)
            {
                isListUpdating = false;
                Indicator.Hide();
            }

            textCount.text = costumeList.itemCount.ToString();
            textPrice.text = costumeList.selectedSaleMagicPower.ToString("#,0");
            textSelect.text = costumeList.selectedCount + " / " + MAX_SEELECT;
            // Selling needs at least one checked item.
            buttonSell.interactable = costumeList.selectedCount > 0;
        }
    }


    public void Show(MenuCostume menuCostume, bool b)
    {
        this.menuCostume = menuCostume;

        buttonSell.interactable = false;
        gameObject.SetActive(b);

        if (b){
            // Without a MenuCostume the handlers are not assigned, so taps reach whatever handlers
            // the list already holds.
            if (menuCostume != null) {
                costumeList.onItemClick = OnSelectCostumeItem;
                costumeList.onItemLongtap = OnLogtapItem;
            }
            UpdateList();
        }
    }

    public void UpdateList()
    {
        buttonSell.interactable = false;

        // A rebuild clears all checks, so earlier confirmations no longer apply.
        isRarityItemConfirmed = false;
        isStrengtheningItemConfirmed = false;

        if (costumeList != null)
        {
            isListUpdating = true;
            Indicator.Show(true);
            costumeList.UpdateList(OnCheckStateDelegate);
        }
    }

    bool OnCheckStateDelegate(CostumeList.DisplayItem item)
    {

        //装備中と保護中のアイテムは選択できない
        item.isDisable =  (item.costume.isEquip || item.costume.isProtect);

        // Every costume is kept; only its disabled flag depends on the costume.
        return true;
    }

    public void OnSort()
    {
        AudioManager.Instance.PlayButtonSE();

        GameObject parent = MenuPopup.Instance.gameObject;
        GameObject child = Utility.Instantiate(prefabCharacterSort, parent);
        if(child != null) {

            //子ノードは、ダイアログで表示。結果をここで受ける
            child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            // The chosen index is cast straight to COSTUME_SORT_TYPE.
            child.GetComponent<CharacterSort>().onFinish = (int type) => {
                if (costumeList != null)
                {
                    costumeList.sortType = (COSTUME_SORT_TYPE)type;
                    this.UpdateList();
                }
            };

            child.SetActive(true);
        }
    }

    void OnSelectCostumeItem(CostumeList list, CostumeList.DisplayItem item)
    {

        // Disabled rows ignore taps. Checking is refused silently once selectedCount reaches
        // MAX_SEELECT, but unchecking always works. The list recounts selectedCount after this
        // handler returns.
        if(! item.isDisable){

            if(! item.isChecked) {

                if(list.selectedCount < MAX_SEELECT) {
                    AudioManager.Instance.PlayButtonSE();
                    item.isChecked = true;
                }

            } else {
                AudioManager.Instance.PlayCancelSE();
                item.isChecked = false;

            }

            // Any tap on an enabled row resets both confirmations, even a tap refused at the
            // limit.
            isRarityItemConfirmed = false;
            isStrengtheningItemConfirmed = false;
        }

    }

    void OnLogtapItem(CostumeList list, CostumeList.DisplayItem item)
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.showCharacterCostumeDetail(item.costume.costumeSerialNo );
    }


    public void OnSell()
    {
        string DIALOG_TITLE_JP = "衣装売却";


        AudioManager.Instance.PlayButtonSE();

        string costumeSerialNos = string.Empty;
        int costumeSerialNoCount = 0;

        // For the first checked item that needs a prompt, the upgrade prompt takes precedence over
        // the rarity prompt. After OK the method runs again from the start with that confirmation
        // set, so a rarity prompt can still follow.
        foreach (CostumeList.DisplayItem item in costumeList.displayList)
        {

            if (item.isChecked){

                //強化済みのアイテムあり
                if (isStrengtheningItemConfirmed == false && item.costume.plus > 0)
                {
                    string upgradeItemMessage = "強化済みのアイテムがあります。" + "\n" + "売却してもよろしいですか？";
                    MenuPopup.Instance.ShowDialogOKCancel(DIALOG_TITLE_JP, upgradeItemMessage, (bool isConfirm)=>{
                        if(isConfirm){
                            isStrengtheningItemConfirmed = true;
                            this.OnSell();
                        }
                    });
                    return;

                //希少レアリティのアイテムあり
                } else if (isRarityItemConfirmed == false && item.mst.rarityType >= 3)
                {
                    string rareItemMessage = "レア度の高い衣装が含まれています。" + "\n" + "売却してもよろしいですか？";
                    MenuPopup.Instance.ShowDialogOKCancel(DIALOG_TITLE_JP, rareItemMessage, (bool isConfirm) => {
                        if (isConfirm)
                        {
                            isRarityItemConfirmed = true;
                            this.OnSell();

                        }else{
                            // Declining the rarity prompt also drops the upgrade confirmation, so
                            // the next attempt asks both again.
                            isStrengtheningItemConfirmed = false;
                        }
                    });
                    return;

                }

                //各ダイアログの確認が済んだので、売却リストに登録
                costumeSerialNos += (  ( costumeSerialNoCount ++ > 0) ? "|" : string.Empty)  +  item.costume.costumeSerialNo;
            }
        }

        int magicPower = GameData.Instance._userData.magicPower;
        int price = costumeList.selectedSaleMagicPower;
        int newPower = magicPower + price;

        // Example: holding 99,999,000 and selling for 1,500 gives 100,000,500, which exceeds the
        // cap and stops the sale.
        if(newPower > 99999999){
            string magicPowerMessage = "魔力所持上限を超えるため" + "\n" + "売却できません。";
            MenuPopup.Instance.ShowDialogOK(DIALOG_TITLE_JP, magicPowerMessage, null);
            return;

        }

        // With nothing checked, no dialog opens.
        if(costumeSerialNoCount > 0){

            GameObject child = MenuPopup.Instance.AddChild(null, prefabConfirmDialog);
            if (child != null)
            {
                child.GetComponent<SynthesisSell_SellComf>().SetData(costumeSerialNos, price, (int ret) => {
                    this.UpdateList();
                });

                // Confirmations are cleared once the dialog opens, so the next OnSell asks again.
                isRarityItemConfirmed = false;
                isStrengtheningItemConfirmed = false;
            }

        }
    }

}

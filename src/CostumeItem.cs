/*
 * A costume cell whose visible AuctionItem is built lazily. SetData only stores the costume and
 * flags; the AuctionItem prefab is created and filled when Activate runs, which CostumeList does
 * one cell per frame. After activation, later SetData calls refresh the cell at once. Update keeps
 * the equip, new and protect icons in step with the costume each frame, and taps and long taps on
 * the AuctionItem are relayed through onClick and onLongtap with this cell as the argument.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;



public class CostumeItem : MonoBehaviour {

    public delegate void OnClickDelegate(CostumeItem item);

    public AuctionItem prefabAuctionItem;

    public GameObject auctionItemNode;
    public GameObject indicator;

    [HideInInspector]
    public AuctionItem auctionItem;

    [HideInInspector]
    public bool isChecked;
    [HideInInspector]
    public bool isDisabled;
    [HideInInspector]
    public userCostume costume;

    [HideInInspector]
    public bool activated;
    public OnClickDelegate onClick;
    public OnClickDelegate onLongtap;


    // Use this for initialization
    void Start () {
        // Start marks the cell as not activated and shows the loading indicator; Activate clears
        // both.
        activated = false;
        indicator.SetActive(true);
    }

    // Update is called once per frame
    void Update () {
        if (costume != null && auctionItem != null)
        {
            // SetActive is called only when the icon's activeSelf differs from the costume flag.
            if (auctionItem.iconEquip.activeSelf != costume.isEquip) { auctionItem.iconEquip.SetActive(costume.isEquip); }
            if (auctionItem.iconNew.activeSelf != costume.isNew) { auctionItem.iconNew.SetActive(costume.isNew); }
            if (auctionItem.iconProtect.activeSelf != costume.isProtect) { auctionItem.iconProtect.SetActive(costume.isProtect); }
        }
    }


    public void SetData(userCostume costume, bool isChecked, bool isDisabled)
    {
        this.costume = costume;
        this.isChecked = isChecked;
        this.isDisabled = isDisabled;

        // A cell that is already activated is refilled now. One that is not waits for Activate,
        // which reads the stored values.
        if(activated){
            Activate();
        }

        gameObject.SetActive(true);
    }


    public void Activate(){
        activated = true;

        // The AuctionItem is created once per cell and reused on later Activate calls.
        if (auctionItem == null)
        {
            auctionItem = Utility.Instantiate<AuctionItem>(prefabAuctionItem, auctionItemNode);
        }

        // If instantiation failed or no costume is set, activated is still true but the indicator
        // stays visible.
        if (auctionItem != null && costume != null)
        {
            auctionItem.onClick = OnClick;
            auctionItem.onLongtap = OnLongtap;
            auctionItem.SetData(
                    costume.costumeId,
                    costume.plus,
                    costume.isNew,
                    costume.isEquip,
                    costume.isProtect,
                    isChecked,
                    isDisabled
                );

            auctionItem.textPlus.gameObject.SetActive(true); ;
            auctionItem.gameObject.SetActive(true);

            indicator.SetActive(false);
        }
    }


    public void SetCheck(bool isChecked)
    {
        this.isChecked = isChecked;
        // Before activation only the stored flag changes; Activate passes it to the AuctionItem
        // later.
        if(auctionItem != null){
            auctionItem.isChecked = isChecked;
            auctionItem.UpdateView();
        }
    }

    public void SetDisable(bool isDisabled)
    {
        this.isDisabled = isDisabled;
        if (auctionItem != null)
        {
            auctionItem.isDisabled = isDisabled;
            auctionItem.UpdateView();
        }
    }

    public void OnClick(){
        if(onClick != null){
            onClick(this);
        }
    }

    public void OnLongtap()
    {
        if (onLongtap != null)
        {
            onLongtap(this);
        }
    }
}

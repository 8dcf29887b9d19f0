/*
 * Shows one costume offered for auction in an exhibit list, creating its AuctionItem child card
 * lazily. SetData stores the entry and shows the indicator; Activate creates and fills the card,
 * then hides the indicator. If activated is already true, SetData calls Activate at once. Clicks
 * on the card go to the parent AuctionPageExhibit unless the entry is equipped or protected.
 */
using UnityEngine;

public class AuctionExhibitItem : MonoBehaviour
{
    public AuctionItem prefabAuctionItem;
    public GameObject auctionItemNode;

    public GameObject indicator;

    public bool activated = false;

    userAuctionPutTarget auctionPut = null;
    AuctionItem auctionItem = null;

    /// <summary>
    /// Set in Activate from the entry's equip and protect flags and read by OnClick.
    /// </summary>
    bool isDiable = false;

    void Start ()
    {
    }

    void Update ()
    {
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }

    public void SetData(userAuctionPutTarget auctionPut)
    {
        this.auctionPut = auctionPut;

        indicator.SetActive(true);

        // If Activate ran before any data existed, it only set the flag, so the card is filled
        // here.
        if (activated)
        {
            Activate();
        }

        this.gameObject.SetActive(true);
    }

    public void Activate()
    {
        activated = true;

        // The card is created once and reused on later calls.
        if (auctionItem == null)
        {
            auctionItem = zenlara.Utility.Instantiate(prefabAuctionItem, auctionItemNode);
        }

        if (auctionItem != null && auctionPut != null)
        {
            int costumeId = auctionPut.costumeId;

            int maxPlus = 0;
            // Only plusType 2 looks up the costume's maxPlus. Any other type, or a costume missing
            // from master data, shows "+0".
            if (auctionPut.plusType == 2)
            {
                mstCostume costume = MasterData.Instance.mstCostumeList.FindById(costumeId);
                if (costume != null)
                {
                    maxPlus = costume.maxPlus;
                }
            }

            bool isNew = auctionPut.isNew;
            bool isEquip = auctionPut.isEquip;
            bool isProtect = auctionPut.isProtect;
            bool isChecked = false;

            // Equipped or protected entries are drawn disabled, and OnClick ignores them.
            isDiable = isEquip || isProtect;

            auctionItem.onClick = OnClick;

            auctionItem.SetData(costumeId, maxPlus, isNew, isEquip, auctionPut.isProtect, isChecked, isDiable);

            auctionItem.textPlus.gameObject.SetActive(true);
            auctionItem.gameObject.SetActive(true);

            indicator.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (auctionPut != null && !isDiable)
        {
            AudioManager.Instance.PlayButtonSE();
            // Searches up the hierarchy for the exhibit page to report the chosen entry.
            GetComponentInParent<AuctionPageExhibit>().OnSelectItem(auctionPut);
        }
    }
}

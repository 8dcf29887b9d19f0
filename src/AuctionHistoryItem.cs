/*
 * Fills one row of the auction trade history from a userAuctionDeal. It creates an AuctionItem
 * icon under nodeAuctionItem and uses the deal type to pick the label texts and whether the
 * exhibit icon shows. It also formats the price and date. Clicking the icon plays the button sound
 * and passes the stored deal to the AuctionPageHistory found among the parents.
 */
using UnityEngine;
using UnityEngine.UI;

using zenlara;

public class AuctionHistoryItem : MonoBehaviour
{
    public AuctionItem prefabAuctionItem;
    public GameObject nodeAuctionItem;
    public Text textTypeName;
    public Text textPrice;
    public Text textDateName;
    public Text textDateValue;
    public Image iconCrystal;
    public Image iconExhibit;

	/// <summary>
	/// Kept so OnClick can hand back the deal this row was last filled with.
	/// </summary>
	private userAuctionDeal data;

    void Start()
    {
		
	}

	void Update()
	{
	}

	public void SetData(userAuctionDeal data)
	{
		this.data = data;

		int costumeId = data.costumeId;
		int plusType = data.plusType;

		AuctionItem item = Utility.Instantiate(prefabAuctionItem, nodeAuctionItem);
		if (item != null) {
			int maxPlus = 0;
			// The costume master is looked up only for plusType 2; for any other plusType, or when
			// the costume is not found, maxPlus stays 0.
			if (data.plusType == 2) {
				mstCostume costume = MasterData.Instance.mstCostumeList.FindById(costumeId);
				if (costume != null) {
					maxPlus = costume.maxPlus;
				}
			}
			item.SetData(costumeId, maxPlus, false, false, false, false, false);
            item.textPlus.gameObject.SetActive(true);
			item.SetActive(true);

			item.onClick = OnClick;
		}

		// A type other than 1, 2 or 3 leaves the labels and the exhibit icon as they were.
		switch (data.type) {
		case 1:
			textTypeName.text = "落札された価格";
			textDateName.text = "落札日";
			iconExhibit.gameObject.SetActive(false);
			break;
		case 2:
			textTypeName.text = "落札した価格";
			textDateName.text = "落札日";
			iconExhibit.gameObject.SetActive(false);
			break;
		case 3:
			textTypeName.text = "出品価格";
			textDateName.text = "出品日";
			iconExhibit.gameObject.SetActive(true);
			break;
		}
		// "#,0" groups thousands and drops decimals, so 1234567 is shown as 1,234,567.
		textPrice.text = data.price.ToString("#,0");

		textDateValue.text = Utility.ServerTimeToString(data.dt);

		this.gameObject.SetActive(true);
	}

	public void OnClick()
	{
        AudioManager.Instance.PlayButtonSE();
		this.GetComponentInParent<AuctionPageHistory>().OnSelectItem(data);
	}
}

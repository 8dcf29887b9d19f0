/*
 * Wraps a CostumeList for one character. UpdateList rebuilds the list with OnCheckStateDelegate,
 * which disables costumes the character cannot wear, and shows a blocking indicator that Update
 * hides once the list is no longer busy. Update also shows the item count against maxCostumeCnt.
 * Clicks on unchecked items are forwarded to onClickItem. OnSort opens the sort popup, and its
 * result sets sortType and rebuilds the list.
 */
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class MenuCharactorCostumeList : MonoBehaviour
{
    public GameObject prefabCharacterSort;
	public Text textCount;
    public COSTUME_SORT_TYPE sortType;
	public CostumeList costumeList;
	private int characterId;
	private mstCharacter mstCharacter;
	public OnClickItemDelegate onClickItem;
	/// <summary>
	/// Set by UpdateList so that Update hides the indicator exactly once when the rebuild finishes.
	/// </summary>
	private bool isListUpdating;

	public delegate void OnClickItemDelegate(CostumeList.DisplayItem item);

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
        if (this.costumeList != null)
        {
            if (isListUpdating && !this.costumeList.isBusy)
			{
				isListUpdating = false;
				Indicator.Hide();
			}
            // Refreshed every frame, for example "12 / 100".
            textCount.text = this.costumeList.itemCount + " / " + GameData.Instance._userData.maxCostumeCnt;
		}
    }

    public void Show(int characterId)
    {
		if (this.costumeList != null) {
			// Click routing is set here, so Show must be called once before clicks reach
			// onClickItem.
			this.costumeList.onItemClick = new CostumeList.OnClickDelegate(OnSelectCostumeItem);
		}
		this.UpdateList(characterId);
	}

	public void UpdateList(int characterId)
	{
		this.characterId = characterId;
		this.mstCharacter = MasterData.Instance.mstCharacterList.FindById(characterId);

		if (this.costumeList != null) {
			isListUpdating = true;
			Indicator.Show(true);
			this.costumeList.UpdateList(OnCheckStateDelegate);
		}
	}

    public void UpdateState()
    {
        if (this.costumeList != null)
        {
            this.costumeList.UpdateState(OnCheckStateDelegate);
        }
    }

	/// <summary>
	/// Always returns true; it only sets isDisable. When mstCharacter is null, every item stays
	/// disabled.
	/// </summary>
	private bool OnCheckStateDelegate(CostumeList.DisplayItem item)
	{
        bool ret = true;

        item.isDisable = true;

        if (this.mstCharacter != null)
        {
            if (item.mst.wearSexType == mstCostume.WEAR_SEX_TYPE_UNISEX || item.mst.wearSexType == this.mstCharacter.sexType)
            {
                item.isDisable = false;
            }
        }

        return ret;
    }

	private void OnSelectCostumeItem(CostumeList list, CostumeList.DisplayItem item)
	{
		// Clicks on checked items are ignored.
		if (!item.isChecked)
		{
			if (onClickItem != null)
			{
				onClickItem(item);
			}
		}
	}
	
    public void OnSort()
    {
        AudioManager.Instance.PlayButtonSE();
        GameObject cav = MenuPopup.Instance.gameObject;
        GameObject item = Utility.Instantiate(this.prefabCharacterSort, cav);
        if (item != null)
        {
            // A zero sizeDelta makes the popup's RectTransform match its parent's size when its
            // anchors stretch.
            item.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            item.GetComponent<CharacterSort>().onFinish = OnSortChanged;
            item.SetActive(true);
        }
    }

    private void OnSortChanged(int sorttype)
    {
        // The popup reports the sort as an int, which is cast to COSTUME_SORT_TYPE.
        this.sortType = (COSTUME_SORT_TYPE)sorttype;

		if (this.costumeList != null) {
			this.costumeList.sortType = this.sortType;
			// Unlike UpdateList, this rebuild neither shows the indicator nor sets isListUpdating.
			this.costumeList.UpdateList(OnCheckStateDelegate);
		}
    }
}

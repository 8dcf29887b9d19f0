/*
 * Screen for choosing a costume for synthesis. Show hooks the shared CostumeList's handlers and
 * rebuilds it without a filter. Tapping a costume opens a SynthesisSell_Select popup for it, and a
 * long tap opens the costume's detail popup. The owned-costume count label is refreshed on each
 * rebuild, and Update hides the busy indicator once the list has activated all its cells.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;



public class CostumeSynthesis : MonoBehaviour {

    public GameObject prefabCharacterSort;

    public SynthesisSell_Select prefabSynthesisSell_Select;

    SynthesisSell_Select synthesisSell_Select;

    public Text textCount;

    int itemCount;

    MenuCostume menuCostume;

    public CostumeList costumeList;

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
        }

    }



    public void Show(MenuCostume menuCostume, bool b)
    {
        this.menuCostume = menuCostume;

        gameObject.SetActive(b);

        if (b)
        {
            costumeList.onItemClick = OnClickItem;
            costumeList.onItemLongtap = OnLogtapItem;
            UpdateList();
        }
    }


    public void UpdateList()
    {

        // The count comes from the user's whole costume list, not from the list's itemCount, which
        // skips costumes that have no master data.
        itemCount = GameData.Instance._userInfo.userCostumeList.Count;
        textCount.text = itemCount.ToString("#,0");

        if (costumeList != null)
        {
            isListUpdating = true;
            Indicator.Show(true);
            // A null filter keeps every costume that has master data, with none checked or
            // disabled.
            costumeList.UpdateList(null);
        }
    }


    public void OnSort()
    {
        AudioManager.Instance.PlayButtonSE();

        GameObject parent = MenuPopup.Instance.gameObject;
        GameObject child = Utility.Instantiate(prefabCharacterSort, parent);
        if(child != null) {

            //子ノードは、ダイアログで表示。結果をここで受ける
            child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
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

    void OnClickItem(CostumeList list, CostumeList.DisplayItem item)
    {

        GameObject child = MenuPopup.Instance.AddChild(null, prefabSynthesisSell_Select.gameObject);
        if (child != null)
        {
            // The popup component is kept in synthesisSell_Select; a later tap replaces the
            // reference.
            synthesisSell_Select = child.GetComponent<SynthesisSell_Select>();

            if (synthesisSell_Select != null)
            {
                // The callback rebuilds the list whatever value it receives.
                synthesisSell_Select.SetData(item.costume, (int ret) => {
                    this.UpdateList();
                });
            }
        }
    }

    void OnLogtapItem(CostumeList list, CostumeList.DisplayItem item)
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.Instance.showCharacterCostumeDetail(item.costume.costumeSerialNo);
    }




}

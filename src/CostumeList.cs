/*
 * A grid of owned costumes that serves as a ScrollRect's content. UpdateList rebuilds displayList
 * from the user's sorted costumes joined with master data and lets a filter callback set the
 * checked and disabled flags or drop entries. It reuses existing child cells before instantiating
 * new ones and destroys any surplus, then Update activates cells one per frame, with isBusy true
 * until none remain. Cell taps go to the handler of the host set by SetParent, or to onItemClick
 * without one, and the selected count and sale total are then recomputed. PushParent and PopParent
 * save and restore the host so the list can move between ScrollRects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using zenlara;



[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(GridLayoutGroup))]
public class CostumeList : MonoBehaviour {

    /// <summary>
    /// One list row: it pairs a user costume with its master record and cell. Setting isDisable or
    /// isChecked also pushes the value to the cell once one is attached.
    /// </summary>
    public class DisplayItem
    {
        private bool _isDisable = false;
        private bool _isChecked = false;

        public CostumeItem costumeItem;
        public userCostume costume;
        public mstCostume mst;
        public bool isDisable
        {
            get{
                return _isDisable;
            }
            set{
                _isDisable = value;
                if (costumeItem != null) {
                    costumeItem.SetDisable(_isDisable);
                }
            }
        }
        public bool isChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                if (costumeItem != null) {
                    costumeItem.SetCheck(_isChecked);
                }
            }
        }
    }

    /// <summary>
    /// A host ScrollRect with its click handlers and grid column count, as set by SetParent.
    /// </summary>
    class Parent
    {
        public ScrollRect scrollRect;
        public OnClickDelegate onClick;
        public OnClickDelegate onLongtap;
        public int collumCount;
    }

    public GameObject prefabCostumeItem;


    private RectTransform rectTransform;
    private GridLayoutGroup gridLayoutGroup;

    [HideInInspector]
    public int itemCount;

    /// <summary>
    /// selectedCount and selectedSaleMagicPower are totals over checked rows. UpdateSelected
    /// recomputes them and UpdateList resets them to zero.
    /// </summary>
    [HideInInspector]
    public int selectedCount;

    [HideInInspector]
    public int selectedSaleMagicPower;

    [HideInInspector]
    public bool enableSelect;

    public List<DisplayItem> displayList;


    /// <summary>
    /// Hosts saved by PushParent. currentParent stays null until SetParent, and while it is null
    /// clicks go to onItemClick.
    /// </summary>
    private Stack<Parent> stackParent;
    private Parent currentParent;


    private bool forceDelayedActivate;
    private CostumeItem.OnClickDelegate onClick;
    private CostumeItem.OnClickDelegate onLongtap;

    public delegate bool OnCheckStateDelegate(DisplayItem item);
    public delegate void OnClickDelegate(CostumeList list, DisplayItem item);

    public COSTUME_SORT_TYPE sortType;

    // Click handlers used when no host was set through SetParent (the list sits in its screen).
    public OnClickDelegate onItemClick;
    public OnClickDelegate onItemLongtap;

    // True while cells are still being activated after UpdateList.
    public bool isBusy
    {
        get
        {
            return forceDelayedActivate;
        }
    }




    void Awake ()
    {
        forceDelayedActivate = false;
        rectTransform = GetComponent<RectTransform>();
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
        stackParent = new Stack<Parent>();
    }


    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Each frame activates at most the first cell that is not yet activated and keeps the flag
        // set. The flag clears on the first frame that finds none left, so ten cells take eleven
        // frames.
        if(forceDelayedActivate){
            forceDelayedActivate = false;
            if(displayList != null){
                foreach(DisplayItem item in displayList ){
                    if(! item.costumeItem.activated){
                        item.costumeItem.Activate();
                        forceDelayedActivate = true;
                        break;
                    }
                }
            }
        }
    }



    //選択状態の再取得・反映
    public void UpdateState(OnCheckStateDelegate onCheckState)
    {
         // The callback may change each row's flags, which reach its cell through the DisplayItem
         // setters. Its return value is ignored here, so no rows are removed.
         foreach(DisplayItem displayItem in displayList){
            onCheckState (displayItem);
        }
    }



    public void UpdateList(OnCheckStateDelegate onCheckState)
    {
        itemCount = 0;
        selectedCount = 0;
        selectedSaleMagicPower = 0;

        // Each early return leaves the counters at zero and leaves displayList and the cells as
        // they were.
        if (prefabCostumeItem == null)
        {
            return;
        }

        mstCostumeList mstCostumeList = MasterData.Instance.mstCostumeList;
        if (mstCostumeList == null)
        {
            return;
        }

        userCostumeList userList = GameData.Instance._userInfo.userCostumeList;
        if (userList == null)
        {
            return;
        }

        List<userCostume> sortList = userList.GetSortedList(sortType);
        if (sortList == null)
        {
            return;
        }

        displayList = new List<DisplayItem>();

        var oldChildCount = transform.childCount;

        foreach (userCostume ucostume in sortList)
        {
            mstCostume mst = mstCostumeList.FindById(ucostume.costumeId);
            if(mst != null){

                DisplayItem item = new DisplayItem();
                // These flags are set while costumeItem is still null, so the setters only store
                // them; the filter below can change them before they reach the cell.
                item.isChecked = false;
                item.isDisable = false;
                item.mst = mst;
                item.costume = ucostume;

                // A null filter keeps every costume; a filter that returns false skips the costume
                // without using a cell.
                if(onCheckState != null && !onCheckState(item)){
                    continue;   //除外
                }


                GameObject src;
                // Existing children are reused in order. With 5 children and 7 kept costumes,
                // children 0 to 4 are refilled and two new cells are instantiated.
                if (itemCount < oldChildCount)
                {
                    src = transform.GetChild(itemCount).gameObject;
                }
                else
                {
                    src = Utility.Instantiate(prefabCostumeItem, gameObject);
                }


                if (src != null)
                {
                    item.costumeItem = src.gameObject.GetComponent<CostumeItem>();
                    // A reused cell that is already activated is refilled at once; new cells wait
                    // for the delayed activation in Update.
                    item.costumeItem.SetData(ucostume, item.isChecked, item.isDisable);

                    item.costumeItem.onClick = new CostumeItem.OnClickDelegate(OnClickListner);
                    item.costumeItem.onLongtap = new CostumeItem.OnClickDelegate(OnLongtapListner);

                    displayList.Add(item);
                    itemCount ++;
                }

            }
        }


        // Surplus children from an earlier, longer list are destroyed. With 8 old children and 5
        // kept costumes, indices 5 to 7 go. Destroy takes effect at the end of the frame.
        for (int j = itemCount; j < oldChildCount; j++)
        {
            Destroy(transform.GetChild(j).gameObject);
        }

        // Activation continues in Update, and isBusy stays true until every cell is activated.
        forceDelayedActivate = true;
    }


    public void UpdateSelected()
    {
        selectedCount = 0;
        selectedSaleMagicPower = 0;

        foreach(DisplayItem item in displayList){
            if(item.isChecked){
                selectedCount ++;
                // Each checked costume is worth its base price plus 80% of the base times its plus
                // level, truncated. Base 100 at plus 2 gives 100 + (int)160.0 = 260.
                selectedSaleMagicPower += item.mst.saleMagicPower + (int)( (float)item.mst.saleMagicPower * (float)item.costume.plus * 0.8f );
            }
        }
    }

    void OnClickListner(CostumeItem costumeItem)
    {
        // Rows are matched by cell reference, so the handler runs for the row whose cell was
        // tapped.
        foreach (DisplayItem item in displayList) {
            if (item.costumeItem == costumeItem){
                // A host set by SetParent takes the click; otherwise onItemClick does.
                OnClickDelegate handler = (currentParent != null) ? currentParent.onClick : onItemClick;
                if (handler != null)
                {
                    handler(this, item);
                }
            }
        }


        // The totals are recounted after the handler, which may have toggled isChecked.
        UpdateSelected();
    }

    void OnLongtapListner(CostumeItem costumeItem)
    {
        foreach (DisplayItem item in displayList)
        {
            if (item.costumeItem == costumeItem)
            {
                OnClickDelegate handler = (currentParent != null) ? currentParent.onLongtap : onItemLongtap;
                if (handler != null)
                {
                    handler(this, item);
                }
            }
        }

        UpdateSelected();
    }


    /// <summary>
    /// Replaces the current host without saving it; call PushParent first to be able to restore it
    /// with PopParent.
    /// </summary>
    public void SetParent(ScrollRect scrollRect, int columnCount, OnClickDelegate onClick, OnClickDelegate onLongtap = null)
    {
        currentParent = new Parent();
        currentParent.scrollRect = scrollRect;
        currentParent.onClick = onClick;
        currentParent.onLongtap = onLongtap;
        currentParent.collumCount = columnCount;
        updateContent();
    }

    /// <summary>
    /// Needs currentParent with a ScrollRect. A zero sizeDelta sizes the content to its anchors.
    /// </summary>
    void updateContent(){
        RectTransform rectTransformParent = currentParent.scrollRect.viewport;

        currentParent.scrollRect.content = rectTransform;
        transform.SetParent(rectTransformParent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        rectTransform.sizeDelta = Vector2.zero;

        gridLayoutGroup.constraintCount = currentParent.collumCount;

        currentParent.scrollRect.verticalNormalizedPosition = 1f; //リストは常に上から表示
        // StopMovement drops leftover scroll inertia, so the reset to the top holds.
        currentParent.scrollRect.StopMovement();
    }

    public void PushParent()
    {
        if(stackParent != null){
            stackParent.Push(currentParent);
        }
    }

    public void PopParent()
    {

        // With an empty stack the current host stays in place.
        if (stackParent != null && stackParent.Count > 0)
        {
            currentParent = stackParent.Pop();
            updateContent();
        }
    }


    public void SetClickHandler(OnClickDelegate onClick)
    {
        // Without a host set by SetParent this does nothing, and onItemClick is left unchanged.
        if (currentParent != null)
        {
            currentParent.onClick = onClick;
        }
    }
}

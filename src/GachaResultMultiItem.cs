/*
 * Shows one costume card in a multi-draw result with its name, rarity sprite, background, icon and
 * new marker. A click asks MenuGacha to show the next card once OnFinish has been called or 1.5
 * real seconds have passed since SetData.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using static zenlara.protocol.gacha;

public class GachaResultMultiItem : MonoBehaviour {

    public Text textCostumeName;
    public Image iconItemBG;
    public Image iconRarity;
    public Image iconItem;
    public Image iconNew;
    [FormerlySerializedAs("spriteRarityList")] public Sprite[] spriteRarityList;

    private winCostume item;
	private bool bFinish;
	private float startTime;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData( winCostume item )
	{
		this.item = item;

		// データ設定
		int costumeId = item.costumeId;
		int rarity = 1;
		// Stays "<N/A>", with rarity 1, when the costume is not in master data.
		string name = "<N/A>";
		mstCostume mst = MasterData.Instance.mstCostumeList.FindById (costumeId);
		if (mst != null) {
			rarity = mst.rarityType;
			name = mst.costumeName;
		}

		this.textCostumeName.text = name;
		// spriteRarityList is indexed by rarity minus one, so rarity 3 needs at least three
		// sprites.
		iconRarity.sprite = spriteRarityList[rarity - 1];

		AssetDataBank.Instance.LoadCardCostumeBG( rarity - 1, iconItemBG );
		AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.COSTUME, costumeId, iconItem);

		iconNew.gameObject.SetActive (item.isNew);

        // 静止させて表示する
        AnimatorClipInfo[] clipInfos = GetComponent<Animator>().GetCurrentAnimatorClipInfo(0);
        if(clipInfos != null)
        {
            foreach(AnimatorClipInfo clipInfo in clipInfos)
            {
                clipInfo.clip.SampleAnimation(gameObject, 0.0f);
            }
        }

		gameObject.SetActive (true);

        bFinish = false;
		startTime = Time.realtimeSinceStartup;
    }

	public void OnFinish()
	{
		bFinish = true;
	}

	public void OnClick()
	{
		// For example, with SetData at real time 10.0, a click at 11.2 gives 1.2 and is ignored
		// unless OnFinish ran, while a click at 11.6 advances.
		if ( bFinish || Time.realtimeSinceStartup - startTime > 1.5f ) {
            UnityEngine.Object.FindObjectOfType<MenuGacha>().ShowNextItem (this);
		}
	}
}

/*
 * Shows the single costume won by a draw with its name, rarity sprite, background, icon and new
 * marker. OK restarts the MenuGacha animator and destroys the card. Next destroys it and starts
 * another draw through MenuGacha.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using static zenlara.protocol.gacha;

public class GachaResultSingleItem : MonoBehaviour {

    public Text textCostumeName;
    public Image iconItemBG;
    public Image iconRarity;
    public Image iconItem;
    public Image iconNew;
    [FormerlySerializedAs("spriteRarityList")] public Sprite[] spriteRarityList;
    
    winCostume item;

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
		// Unknown costume ids fall back to rarity 1 and the name "<N/A>", so the rarity sprite and
		// the background both use index 0.
		int rarity = 1;
		string name = "<N/A>";
		mstCostume mst = MasterData.Instance.mstCostumeList.FindById (costumeId);
		if (mst != null) {
			rarity = mst.rarityType;
			name = mst.costumeName;
		}

		this.textCostumeName.text = name;
		iconRarity.sprite = spriteRarityList[rarity - 1];

		AssetDataBank.Instance.LoadCardCostumeBG( rarity - 1, iconItemBG );
		AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.COSTUME, costumeId, iconItem);

		iconNew.gameObject.SetActive (item.isNew);

		gameObject.SetActive (true);
    }

	void Close()
	{
		Destroy (gameObject);
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE ();

		GameObject oScene = GameObject.Find ("MenuGacha");
		if (oScene != null) 
		{
			MenuGacha scriptScene = oScene.GetComponent<MenuGacha> ();
			if (scriptScene != null) 
			{
				scriptScene.DoAnimator (true);
			}
		}

		Close ();
	}

	public void OnNext()
	{
		AudioManager.Instance.PlayButtonSE ();

		Close ();
        // Close only schedules destruction, so the new draw starts while this card still exists
        // for the rest of the frame.
        UnityEngine.Object.FindObjectOfType<MenuGacha>().DoGacha();
    }


}

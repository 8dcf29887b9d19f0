/*
 * Fills one gacha result cell with a rarity background, costume icon and new marker, and freezes
 * its animation at the first frame before showing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaResultItem : MonoBehaviour {


	public Image iconBG;
	public Image iconItem;
	public Image iconNew;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData( int costumeId, bool isNew )
	{
		// Defaults to rarity 1 when the costume id is not in master data; the background index is
		// rarity minus one, so rarity 1 uses index 0.
		int rarity = 1;
		mstCostume mst = MasterData.Instance.mstCostumeList.FindById (costumeId);
		if (mst != null) {
			rarity = mst.rarityType;
		}

		AssetDataBank.Instance.LoadCardCostumeBG( rarity - 1, iconBG );
		AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.COSTUME, costumeId, iconItem);

		iconNew.gameObject.SetActive (isNew);

        // 静止させて表示する
        AnimatorClipInfo[] clipInfos = GetComponent<Animator>().GetCurrentAnimatorClipInfo(0);
        if(clipInfos != null)
        {
            foreach(AnimatorClipInfo clipInfo in clipInfos)
            {
                Debug.Log("GachaResult : " + clipInfo.clip);
                clipInfo.clip.SampleAnimation(gameObject, 0.0f);
            }
        }

		gameObject.SetActive (true);
    }
}

/*
 * Fills one gift row from a userPresentBox: title, body, a count label and an icon chosen by
 * distType. Its get button hands the stored entry to the PresentBox found in the scene.
 */
using zenlara;
using zenlara.protocol;
using UnityEngine;
using UnityEngine.UI;

public class PresentBoxItem : MonoBehaviour
{
	public Text	textTitle;
	public Text	textBody;
	public Text	textCount;
	public Image imgIcon;

	private userPresentBox data;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetData(userPresentBox dat){
		data = dat;
		textTitle.text = data.title;
		textBody.text = data.body;
		string	strCount = string.Empty;
		// The count defaults to "×" plus distCnt; for example, a distCnt of 5 shows "×5".
		strCount = "×"+data.distCnt;


		// Currency types ask for a default icon with id 0. Characters, costumes and boosters pass
		// distId so the specific icon is loaded into imgIcon.
		switch( data.distType ){
			case (int)PresentType.MAGIC_CRYSTAL:			//  10:水晶(有償)
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC_CRYSTAL,0,imgIcon);
				}
				break;
			case 11:			//  11:水晶(無償)
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC_CRYSTAL,0,imgIcon);
				}
				break;
			case (int)PresentType.CRYSTAL:			//  20:魔法石
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_CRYSTAL,0,imgIcon);
				}
				break;
			case (int)PresentType.MAGIC:			//  30:アイテム
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.DEFAULT_MAGIC,0,imgIcon);
				}
				break;
			case (int)PresentType.CHARACTOR:		//  40:キャラクター
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.CHARACTOR,data.distId,imgIcon);
					// Character gifts show no count, so the label is blanked.
					strCount = string.Empty;
				}
				break;
			case (int)PresentType.COSTUME:		//  50:コスチューム
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.COSTUME,data.distId,imgIcon);
				}
				break;
			case (int)PresentType.BOOSTER:		//  60:ブースター
				{
					AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.BOOSTER,data.distId,imgIcon);
				}
				break;
			// Unknown types leave imgIcon as the prefab had it but still show the count.
			default:
				break;
		}
		textCount.text = strCount;
	}

	public void OnGet(){
		// The row holds no reference to its popup, so it looks one up. If none is found, the tap
		// does nothing.
		PresentBox presentbox = FindObjectOfType<PresentBox>();
		if(presentbox != null)
			presentbox.OnGetOne(data);
	}
}

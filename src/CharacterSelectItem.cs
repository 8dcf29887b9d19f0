/*
 * One row in the character selection list. SetData shows or hides the select button, buy button
 * and lock icon from the selected and owned flags, and fills in the cost and thumbnail. It also
 * keeps the master record, so the button handlers can pass its characterId to the scene's
 * CharacterSelect or open its detail popup.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;



public class CharacterSelectItem : MonoBehaviour {

	public Button buttonSelect;
	public Button buttonBuy;
	public GameObject iconLock;
	public Text textCost;
    public Text textDebugCharacterId;
    public Text textDebugCharacterName;
    public Image thumbCharactor;
	private mstCharacter mst;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}
		
	public void SetData(mstCharacter mst, bool selected, bool have, bool locked){
		this.mst = mst;
		buttonSelect.interactable = !selected;
		// Only an owned character that is not selected gets the select button. An unowned one gets
		// the lock icon, and gets the buy button only if the master allows purchase.
		buttonSelect.gameObject.SetActive(have && !selected);
		buttonBuy.gameObject.SetActive(!have && mst.canBuy);
		iconLock.SetActive(!have);
		// The "#,0" format groups thousands, so 12000 shows as 12,000.
		textCost.text = mst.buyCrystal.ToString("#,0");

		/*** DEBUG ***/
        textDebugCharacterId.text = "ID:" + mst.characterId;
        textDebugCharacterName.text = mst.characterName;

        AssetDataBank.Instance.GetIcon(
			AssetDataBank.ICON_TYPE.THUMB_CHARACTOR, mst.characterId, thumbCharactor);
		gameObject.SetActive(true);
	}

    public void OnSelect(){
		AudioManager.Instance.PlayButtonSE();
        // FindObjectOfType searches the scene on every tap and uses the first CharacterSelect it
        // finds.
        FindObjectOfType<CharacterSelect>().OnSelect(mst.characterId);
    }

	public void OnBuy(){
		AudioManager.Instance.PlayButtonSE();
		FindObjectOfType<CharacterSelect>().OnBuy(mst.characterId);
	}

	public void OnInfo(){
		AudioManager.Instance.PlayButtonSE();
		MenuPopup.Instance.showCharacterDetail(null, mst);
	}
}

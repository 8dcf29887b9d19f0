/*
 * Popup showing a stage partner's player and character details, with a character render and a
 * friend-request button. SetData fills the texts from the partner and, if a CharactorRenderSet
 * exists in the scene, asks it to render the partner's character with three costumes. Update
 * reveals the image once both are present. OnApplicate sends a friend request through Client and
 * hides the button on success, while OnOK runs the callback and destroys the popup.
 */
using UnityEngine;

using zenlara;
using zenlara.protocol;
using UnityEngine.UI;

public class InGameFriend : MonoBehaviour {

	public Text textPlayerName;
	public Text textCharactorName;

	public Text textLevel;
	public Text textPower;
	public Text textSpeed;
	public Text textStamina;
	public Text textBoost;
	public Text textLuck;
	public Text textScore;

	public RawImage  charactorImage;
	public Button buttonApplicate;

	private CharactorRenderSet charactorRenderSet;

	stagePartner partner = null;
	private MenuPopup.OnOkDelegate onFinish;

	// Use this for initialization
	void Awake () {
		charactorImage.gameObject.SetActive(false);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The image is hidden in Awake and SetData and shown only from here, after a render set
		// and a partner are both set.
		if ( charactorRenderSet != null && partner != null )
		{
			charactorImage.gameObject.SetActive(true);
		}
	}

	public void SetData(stagePartner partner, MenuPopup.OnOkDelegate onFinish){

		this.partner = partner;
		this.onFinish = onFinish;

		charactorImage.gameObject.SetActive(false);

		int characterId = partner.characterId;

		this.charactorRenderSet = GameObject.FindObjectOfType<CharactorRenderSet>();
		if (charactorRenderSet != null && partner != null)
		{
			// Costumes are read by index as body, foot and accessory; the list needs at least
			// three entries or the indexing throws.
			int costumeBody = partner.setCostumeList[0].costumeId;
			int costumeFoot = partner.setCostumeList[1].costumeId;
			int costumeAccessory = partner.setCostumeList[2].costumeId;
			charactorRenderSet.SetCharactor(characterId, costumeBody, costumeFoot, costumeAccessory);
		}

		// The name is cleared first so an unknown character id leaves it blank instead of showing
		// an earlier value.
		this.textCharactorName.text = string.Empty;
		mstCharacter character = MasterData.Instance.mstCharacterList.FindById(characterId);
		if (character != null)
		{
			textCharactorName.text = character.characterName;
		}
		this.textPlayerName.text = partner.playerName;
		this.textLevel.text = partner.characterLevel.ToString();
		textPower.text = partner.power.ToString();
		textSpeed.text = partner.speed.ToString();
		textStamina.text = partner.stamina.ToString();
		textBoost.text = partner.boost.ToString();
		textLuck.text = partner.luck.ToString();
		this.textScore.text = partner.score.ToString();
		this.buttonApplicate.gameObject.SetActive(true);
	}

	public void OnOK() {
		AudioManager.Instance.PlayButtonSE();

		if (onFinish != null){
			onFinish();
		}

		GameObject.Destroy(this.gameObject);
	}

	public void OnApplicate() {
		AudioManager.Instance.PlayButtonSE();
		if (partner != null){
			// The indicator is shown only when ApplyFriend returns true, and OnResultApplyFriend
			// hides it when the result arrives.
			if (Client.Instance != null && Client.Instance.ApplyFriend(partner.partnerUserId, "2", OnResultApplyFriend))
			{
				Indicator.Show(false);
			}
		}
	}

	private void OnResultApplyFriend(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();
		if (result == Client.RESULTTYPE.SUCCESS)
		{
			// Hiding the button stops a second request for the same partner from this popup.
			this.buttonApplicate.gameObject.SetActive(false);

			MenuPopup.Instance.ShowDialogOK(string.Empty, "フレンド申請を送りました。", null, true);
		}
		else
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
		}
	}
}

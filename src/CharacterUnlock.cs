/*
 * Confirmation dialog for unlocking a character with crystals. SetData looks up the character's
 * price and either shows the before and after balance in the unlock view or, when crystals are
 * short, switches to the shop view. OnOK then opens the crystal shop or sends the purchase
 * request. On success the result callback closes the dialog and reports 1 to onFinish, while
 * OnCancel reports 0.
 */
using UnityEngine;
using UnityEngine.UI;
using zenlara;


public class CharacterUnlock : MonoBehaviour {

    private static string DIALOG_TITLE_JP = "キャラクターアンロック";

    public Text textTitle;
    public Text textDescription;
    public Text textCrystalBefore;
    public Text textCrystalAfter;

    public GameObject unlock;
    public GameObject toshop;

    public MenuPopup.OnFinishDelegate onFinish;

    int curCrystal, aftCrystal;
    int charactorId;
    bool toShop;


    void Start(){
    }


    void Update()
    {
    }

    public void SetData(int characterId, MenuPopup.OnFinishDelegate onFinish)
	{
		this.charactorId = characterId;
        this.onFinish = onFinish;

        mstCharacterList mstCharacterList = MasterData.Instance.mstCharacterList;
        if(mstCharacterList != null){
            mstCharacter mst = mstCharacterList.FindById(charactorId);
            if (mst != null){

                curCrystal = GameData.Instance._userData.crystal;
				int buyCrystal = mst.buyCrystal;

				// Example: 500 crystals and a price of 300 give an after-balance of 200. With 250
				// crystals the dialog routes to the shop instead.
				if (curCrystal >= buyCrystal)
				{
                    aftCrystal = curCrystal - buyCrystal;
                    textDescription.text = mst.characterName + "を" + "\n" + "アンロックしますか？";
					textCrystalBefore.text = curCrystal.ToString("#,0");
					textCrystalAfter.text = aftCrystal.ToString("#,0");
                    toShop = false;

					unlock.SetActive(true);
					toshop.SetActive(false);
				}
				else
                {
                    toShop = true;
                    textDescription.text = string.Empty;

                    unlock.SetActive(false);
					toshop.SetActive(true);
				}

			}
		}
    }

    void Close(){
        MenuPopup.Instance.Close(gameObject);
    }

    public void OnCancel()
    {
        Close();
        // Close is requested before onFinish runs, so the caller is notified after the dialog has
        // been asked to close.
        if (onFinish != null) onFinish(0);
    }

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();

		if (toShop) {
			Close();

			MenuPopup.Instance.ShowShopCrystal();

		} else {

			Client client = Client.Instance;
			if (client != null) {
				bool ret = client.BuyCharacter(charactorId, OnResultBuyCharacter);
				// The busy indicator is shown only when BuyCharacter reports that the request was
				// sent; OnResultBuyCharacter hides it again.
				if (ret) {
					Indicator.Show(false);
				}
			}
		}
    }

	void OnResultBuyCharacter(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
    {
        Indicator.Hide();

        if (result == Client.RESULTTYPE.SUCCESS)
        {
            Close();

            if (onFinish != null) onFinish(1); //rebuild
        }
        else
        {
            // On failure Close is not called, so the unlock dialog stays open under the error
            // dialog.
            MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null); //error dialog.
        }
    }

        

}

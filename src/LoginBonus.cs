/*
 * Fills the login bonus popup. For each entry in the user's login bonus list it places a
 * LoginBonusItem under Grid and passes the entry to SetData. Entries with loginType 2 also write a
 * reward message into textDescription. OnOK plays the button sound and closes the popup through
 * MenuPopup.
 */
using zenlara;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonus : MonoBehaviour
{
    public GameObject prefabLoginbonusItem;
    public GameObject Grid;
    public Text textDescription;

	// Use this for initialization
	void Start ()
    {
        UpdateList();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void UpdateList()
    {
        // Cleared first, so a null list, or one with no loginType 2 entry, leaves the message
        // empty.
        textDescription.text = string.Empty;
        userLoginBonusList list = GameData.Instance._userInfo.userLoginBonusList;
        if (list != null)
        {
            foreach (userLoginBonus data in list)
            {
                // If instantiation returns null, that entry gets no cell, but the code below can
                // still set the message from it.
                GameObject item = Utility.Instantiate(prefabLoginbonusItem, Grid);
                if (item != null)
                {
                    item.GetComponent<LoginBonusItem>().SetData(data);
                }

                // Only loginType 2 entries write the message. If several match, the last one in
                // list order wins, and distribution types outside the switch leave the earlier
                // text in place.
                if (data.loginType == 2)
                {
                    switch (data.distType)
                    {
                        case (int)PresentType.MAGIC_CRYSTAL:
                            // Currency messages carry the count; for example, a CRYSTAL entry with
                            // distCnt 50 gives "水晶 50個を獲得しました".
                            textDescription.text = "魔水晶 " + data.distCnt + "個を獲得しました";
                            break;

                        case (int)PresentType.CRYSTAL:
                            textDescription.text = "水晶 " + data.distCnt + "個を獲得しました";
                            break;

                        case (int)PresentType.MAGIC:
                            textDescription.text = "魔力 " + data.distCnt + "個を獲得しました";
                            break;

                        case (int)PresentType.CHARACTOR:
                            // Reward names come from master data by distId. If the lookup fails,
                            // the message stays as it was, and the character message leaves out
                            // the count.
                            mstCharacter cData = MasterData.Instance.mstCharacterList.FindById(data.distId);
                            if (cData != null)
                            {
                                textDescription.text = "「" + cData.characterName + "」を獲得しました";
                            }
                            break;

                        case (int)PresentType.COSTUME:
                            mstCostume costumeData = MasterData.Instance.mstCostumeList.FindById(data.distId);
                            if (costumeData != null)
                            {
                                textDescription.text = "「" + costumeData.costumeName + "」 " + data.distCnt + "個を獲得しました";
                            }
                            break;

                        case (int)PresentType.BOOSTER:
                            mstBoosterItem booster = MasterData.Instance.mstBoosterItemList.FindById(data.distId);
                            if (booster != null)
                            {
                                textDescription.text = "「" + booster.boosterItemName + "」 " + data.distCnt + "個を獲得しました";
                            }
                            break;
                    }
                }
            }
        }
    }

    public void OnOK()
    {
        AudioManager.Instance.PlayButtonSE();
        // Closing goes through MenuPopup with this popup's own GameObject.
        MenuPopup.Instance.Close(this.gameObject);
    }
}

/*
 * Drives the pre-run screen, whose two pages share one view: page 0 picks the player's character
 * and booster items, and page 1 picks a partner from a scroll list. currentPage decides what
 * UpdateContents pushes to the status panel, the costume panel and the 3D character, and Update
 * polls the scroll view to follow partner changes. The character browsed with the arrows is held
 * in changedCharacterSerialNo and is sent to the server as a change request only on leaving for
 * home, or when the screen is hidden while a scene other than the character screen is active.
 * OnStart checks action points, records the chosen boosters and starts the run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using zenlara;

public class MenuGameSelect : MonoBehaviour
{
    /// <summary>
    /// Put back into the description text whenever a booster is deselected.
    /// </summary>
    private static string DEFAULT_BOOSTER_DESC_JP = "使用するアイテムを選んでね。";

    public MenuCharactorStatus prefabMenuCharactorStatus;
    public GameObject nodeMenuCharactorStatus;
    private MenuCharactorStatus menuCharactorStatus;

    public MenuCharactorCostumeSet prefabMenuCharactorCostumeSet;
    public GameObject nodeMenuCharactorCostumeSet;
    private MenuCharactorCostumeSet menuCharactorCostumeSet;

    public GameObject select_item;
    public GameObject select_friend;

    public Text textQuestName;
    public Text textAPCost;
    /// <summary>
    /// Captured in Start so that Update can switch back from red once enough AP is available.
    /// </summary>
    private Color defaultApCostColor;
    public Text textHighscore;

    public BoosterItem prefabBoosterItem;
    public GameObject boosterItemList;
    /// <summary>
    /// Five slots built on the first Show. Slots beyond the quest's booster list are hidden, but
    /// OnStart and OnClickBoosterItem still iterate over them.
    /// </summary>
    private BoosterItem[] boosterItems;
    public Text textBoosterDesc;

    public SelectFriendItem prefabSelectFriendItem;
    public ScrollSnapSelector fiendScrollView;
    /// <summary>
    /// Last index read from the scroll view; Update compares against it so that the partner changes
    /// only when the index moves.
    /// </summary>
    private int currentFriendIndex = 0;

    private MenuSceneController menuSceneController;

    public Button btnDetail;

    // ページ遷移用に利用.
    private int currentPage;
    /// <summary>
    /// Number of owned characters, shown as the total in textPage.
    /// </summary>
    private int maxPages;
    public Text textPage;
    public GameObject objArrows;
    // 利用中.
    private int changedCharacterIndex = 0;
    /// <summary>
    /// Character chosen on this screen; it differs from the saved characterSerialNo until a change
    /// request succeeds.
    /// </summary>
    private long changedCharacterSerialNo = 0;
    
    void Start()
    {
        defaultApCostColor = textAPCost.color;
    }

    /// <summary>
    /// On page 1 the partner follows the scroll view each frame, looked up by index in
    /// stagePartnerList; on page 0 the page label is rewritten. On every page the AP cost turns red
    /// while the quest needs more AP than the player has.
    /// </summary>
    void Update()
    {
        if (currentPage == 1)
        {
            int index = fiendScrollView.GetVIndex();
            if (currentFriendIndex != index)
            {
                currentFriendIndex = index;
                stagePartnerList list = GameData.Instance._userInfo.stagePartnerList;
				if (list != null)
				{
					GameData.Instance.selectedPartner = list[currentFriendIndex];
					UpdateContents();
				}
			}
        }
        else
        if(currentPage == 0)
        {
            // 右下.
            string label = "{0}/{1}";
            // Example: the third of five characters gives "3/5".
            textPage.text = string.Format(label, changedCharacterIndex + 1, maxPages);
        }

        mstQuest quest = GameData.Instance.selectedQuest;
        if (quest != null)
        {
            if (quest.useActionPoint > GameData.Instance._userData.actionPoint)
            {
                textAPCost.color = Color.red;
            }
            else
            {
                textAPCost.color = defaultApCostColor;
            }
        }
    }

    public void Show(bool b)
    {
        GameData gameData = GameData.Instance;

        // The stored booster cost is cleared on both show and hide, so it starts again from zero.
        gameData._userData.prepaymentMagicPower = 0;

        if (b)
        {
			menuSceneController = GameObject.FindObjectOfType<MenuSceneController>(); // もっとスマートにできないものか.

			// The run selection and the locally browsed character both start from the character
			// saved in user data.
			changedCharacterSerialNo = gameData.selectedCharactorSno = gameData._userData.characterSerialNo;

            if (menuCharactorStatus == null)
            {
                menuCharactorStatus = Utility.Instantiate<MenuCharactorStatus>(prefabMenuCharactorStatus, nodeMenuCharactorStatus);
            }
            if (menuCharactorCostumeSet == null)
            {
                menuCharactorCostumeSet = Utility.Instantiate<MenuCharactorCostumeSet>(prefabMenuCharactorCostumeSet, nodeMenuCharactorCostumeSet);
            }
            // Booster slots are created once and reused by later shows.
            if (boosterItems == null)
            {
                boosterItems = new BoosterItem[5];
                for (int i = 0; i < 5; i++)
                {
                    boosterItems[i] = Utility.Instantiate<BoosterItem>(prefabBoosterItem, boosterItemList);
                }
            }
            
            // フレンドのデータを表示.
            for (int i = 0; i < fiendScrollView.content.transform.childCount; i++)
            {
                // 前の分を消しておく.
                GameObject.Destroy(fiendScrollView.content.transform.GetChild(i).gameObject);
            }
            // The reset makes both the preselection and Update's comparison start from the first
            // partner.
            currentFriendIndex = 0;
            int cnt = 0;
            gameData.selectedPartner = null;
            stagePartnerList list = GameData.Instance._userInfo.stagePartnerList;
			if (list != null && list.Count > 0)
			{
				// The first partner is preselected; an empty list leaves no partner selected.
				gameData.selectedPartner = list[currentFriendIndex];
				foreach (stagePartner partner in list)
				{
					// GameObject.Destroy takes effect at the end of the frame, so the new items
					// are added while the old ones still exist.
					GameObject o = Utility.Instantiate(prefabSelectFriendItem.gameObject, fiendScrollView.content.gameObject);
					if (o != null)
					{
						o.GetComponent<SelectFriendItem>().SetData(partner);
					}
					cnt++;
				}
			}
            // cnt equals the number of partner items created, and 0 when the list is null or
            // empty.
            fiendScrollView.OnUpdateContents(1, cnt);
            // クエストのデータを表示.
            mstQuest quest = GameData.Instance.selectedQuest;
            if (quest != null)
            {
                textQuestName.text = quest.questName;
                textAPCost.text = quest.useActionPoint.ToString("#,0");
                // ハイスコア.
                int highscore = 0;
                // Without a record for this quest, the high score shows 0.
                userStageQuest userStageQuest = GameData.Instance._userInfo.userStageQuestList.FindById(quest.questId);
				if (userStageQuest != null)
				{
					highscore = userStageQuest.highScore;
				}
                textHighscore.text = highscore.ToString("#,0");

                // Slot i shows the quest's i-th booster id and slots past the list are hidden;
                // e.g. a quest with 2 ids shows slots 0 and 1 and hides slots 2 to 4.
                for (int i = 0; i < 5; i++)
                {
                    bool isVisible = false;
                    if (i < quest.selectBoosterItemId.Length)
                    {
                        int boosterItemId = quest.selectBoosterItemId[i];
                        boosterItems[i].Setdata(boosterItemId);
                        isVisible = true;
                    }
                    boosterItems[i].gameObject.SetActive(isVisible);
                }
            }
            
            currentPage = 0;
            ShowSelectBoosterPage();
        }
        else if(gameData._userData.characterSerialNo != changedCharacterSerialNo &&
                MenuSceneController.Instance.activeScene != MenuSceneController.SCENE.CHARACTOR &&
                gameObject.activeSelf)
        {
            // キャラIndexが変わっていれば、変更する
            this.SetChangedCharactor();
        }
        // When hiding, the object is deactivated right after any change request is sent, so the
        // callback's activeSelf check skips the switch to home.
        gameObject.SetActive (b);
    }

    private void ShowSelectBoosterPage()
    {
        currentPage = 0;
        UpdateContents();
    }

    private void ShowSelectFriendPage()
    {
        currentPage = 1;
        UpdateContents();
    }

    /// <summary>
    /// Page 0 shows the locally chosen character and stores it in selectedCharactor; page 1 shows
    /// the selected partner and hides the detail button. The two page panels are toggled last from
    /// currentPage.
    /// </summary>
    private void UpdateContents()
    {
        GameData gameData = GameData.Instance;
        if (currentPage == 0)
        {
            long sno = changedCharacterSerialNo;
            userCharacter character = gameData._userInfo.userCharacterList.FindBySerialNo(sno);
            // メインの3Dの方を更新する時に参照するデータ
            gameData.selectedCharactor = character;
            if (menuCharactorStatus != null)
            {
                menuCharactorStatus.SetData(sno);
            }
            if (menuCharactorCostumeSet != null)
            {
                menuCharactorCostumeSet.SetData(sno, 0);
            }
            // character is used without a null check, so changedCharacterSerialNo must name an
            // owned character.
            int characterId = character.characterId;
            int costumeId1 = character.GetCostumeId(0);
            int costumeId2 = character.GetCostumeId(1);
            int costumeId3 = character.GetCostumeId(2);
            menuSceneController.Charactor.Set(characterId, costumeId1, costumeId2, costumeId3);

            // 衣装ボックスと同じ、左右矢印で切り替え.
            maxPages = gameData._userInfo.userCharacterList.Count;
            // Recomputes changedCharacterIndex for the page label; the arrows appear only with two
            // or more characters.
            this.SetCharacterIndex(maxPages);
            objArrows.SetActive(maxPages > 1);
            // 詳細.
            btnDetail.gameObject.SetActive(true);
        }
        if (currentPage == 1)
        {
            stagePartner partner = gameData.selectedPartner;
            if (partner != null)
            {
				if (menuCharactorStatus != null)
				{
					menuCharactorStatus.SetData(partner);
				}
				if (menuCharactorCostumeSet != null)
				{
					menuCharactorCostumeSet.SetData(partner);
				}
				int characterId = partner.characterId;
				// setCostumeList must hold at least three entries here.
				int costumeId0 = partner.setCostumeList[0].costumeId;
				int costumeId1 = partner.setCostumeList[1].costumeId;
				int costumeId2 = partner.setCostumeList[2].costumeId;
				menuSceneController.Charactor.Set(characterId, costumeId0, costumeId1, costumeId2);
			}
            btnDetail.gameObject.SetActive(false);
        }
        select_item.SetActive(currentPage == 0);
        select_friend.SetActive(currentPage == 1);
    }

    /// <summary>
    /// Opens the detail popup for the browsed character only when both its user record and its
    /// master record are found; otherwise only the sound plays.
    /// </summary>
    public void OnDetail()
    {
        AudioManager.Instance.PlayButtonSE();
        userCharacterList userCharacterList = GameData.Instance._userInfo.userCharacterList;
		mstCharacterList mstCharacterList = MasterData.Instance.mstCharacterList;
		if (userCharacterList != null && mstCharacterList != null)
		{
			long sno = changedCharacterSerialNo;
			userCharacter userCharacter = userCharacterList.FindBySerialNo(sno);
			if (userCharacter != null)
			{
				int characterId = userCharacter.characterId;
				mstCharacter mstCharacter = mstCharacterList.FindById(characterId);
				if (mstCharacter != null)
				{
					MenuPopup.Instance.showCharacterDetail(userCharacter, mstCharacter);
				}
			}
		}
    }

    /// <summary>
    /// Moves from page 0 to the partner page, except for quest id 2 with no clears. That case
    /// starts the run at once with no partner or boosters and passes true to BeginRungame.
    /// </summary>
    public void OnPlay()
    {
        AudioManager.Instance.PlayButtonSE();
        // チュートリアル.
        if (GameData.Instance.selectedQuest.questId == 2)
        {
            userStageQuest userStageQuest = GameData.Instance._userInfo.userStageQuestList.FindById(GameData.Instance.selectedQuest.questId);
            if (userStageQuest != null && userStageQuest.clearCnt == 0)
            {
                GameData.Instance.selectedPartner = null;
                GameData.Instance.selectedBoosterItemList = null;
                Main.Instance.BeginRungame(true);
                return;
            }
        }
        // チュートリアル時の挙動変更.
        GameData gameData = GameData.Instance;
        if (gameData != null)
        {
            // Pressing play stages the character for the run; the saved one changes only through
            // the change request on leaving.
            gameData.selectedCharactorSno = changedCharacterSerialNo;
        }
        ShowSelectFriendPage();
    }

    /// <summary>
    /// Runs its checks in order: the quest must fit the maximum AP, then current AP must cover the
    /// cost, or else a recovery prompt opens. Only then are boosters collected and the run begun. A
    /// null selectedQuest does nothing, not even the sound.
    /// </summary>
    public void OnStart()
    {
        mstQuest quest = GameData.Instance.selectedQuest;
        if (quest != null)
        {
            AudioManager.Instance.PlayButtonSE();
            // APが足りているかチェック.
            if (GameData.Instance._userData.maxActionPoint < quest.useActionPoint)
            {
                // プレイに必要ではないAPを水晶→魔水晶に変換して補っていたため、クエスト失敗 → MaxAPのチェックをしていなかったので、追加.
                MenuPopup.Instance.ShowDialogOK(string.Empty, "APの最大値が足りないため、\nこのクエストをプレイできません。", null, true);
                return;
            }
            else if (GameData.Instance._userData.actionPoint < quest.useActionPoint)
            {
                // APが不足していたので、確認して、APを補充する.
                // ダイアログを表示して.
                MenuPopup.Instance.ShowDialogOKCancel(string.Empty, "魔水晶を１０個使い、APを回復しますか？", (bool ret) => {
                    if (ret)
                    {
                        // APを回復を呼び出してみて、失敗するヤツからダイアログ出してみる.
                        if (GameData.Instance._userData.magicCrystal > 0)
                        {
                            if (Client.Instance.RecoverActionPoint((Client.RESULTTYPE result, zenlara.protocol.Protocol protocol) => {
                                Indicator.Hide();
                                if (result == Client.RESULTTYPE.SUCCESS)
                                {
                                }
                                else
                                {
                                    MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
                                }
                            }))
                            {
                                // The indicator appears only if the recovery request was actually
                                // sent.
                                Indicator.Show(false);
                            }
                        }
                        else
                        {
                            // 魔水晶が無いなら、ショップ.
                            MenuPopup.Instance.ShowDialogOKCancel(string.Empty, "魔水晶がありません。\nショップで購入しますか？", (bool ret2) => {
                                if (ret2)
                                {
                                    MenuPopup.Instance.ShowShopMagicCrystal();
                                }
                            }, true);
                        }
                    }
                }, true);
                return;
            }
            // 選んだブースターの決定.
            List<int> list = new List<int>();
            // Every slot is checked, including the hidden ones.
            foreach (BoosterItem boosterItem in boosterItems)
            {
                if (boosterItem.isSelected)
                {
                    list.Add(boosterItem.boosterItemId);
                }
            }
            GameData.Instance.selectedBoosterItemList = list;

            bool isTutrial = false;
            // チュートリアル.
            if (GameData.Instance.selectedQuest.questId == 3)
            {
                userStageQuest userStageQuest = GameData.Instance._userInfo.userStageQuestList.FindById(GameData.Instance.selectedQuest.questId);
                if (userStageQuest != null && userStageQuest.clearCnt == 0)
                {
                    isTutrial = true;
                }
            }
            Main.Instance.BeginRungame(isTutrial);
        }
    }

    public void OnBackSelectItem()
    {
        AudioManager.Instance.PlayCancelSE();
        ShowSelectBoosterPage();
    }

    /// <summary>
    /// If the browsed character differs from the saved one, the change request is sent and its
    /// callback moves to home; otherwise home is shown directly.
    /// </summary>
    public void OnBackHome()
    {
        AudioManager.Instance.PlayCancelSE();
        if (GameData.Instance._userData.characterSerialNo != changedCharacterSerialNo)
        {
            // APIを発行して、戻る.
            this.SetChangedCharactor();
        }
        else
        {
            menuSceneController.SetScene(MenuSceneController.SCENE.HOME);
        }
    }

    private void SetChangedCharactor()
    {
        // Nothing is sent if the serial no longer matches an owned character.
        userCharacter c = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(changedCharacterSerialNo);
        if (c != null)
        {
            this.ChangeCharacter(c);
        }
	}

    public void ChangeCharacter(userCharacter c)
    {
        // The indicator appears only when ChangeCharacter returns true; with no Client instance
        // nothing happens.
        if (Client.Instance != null && Client.Instance.ChangeCharacter(c.characterSerialNo, this.OnResultChangeCharactero))
        {
            Indicator.Show(false);
        }
    }

    /// <summary>
    /// On success, both the run selection and the local choice are set to characterSerialNo as it
    /// stands at that moment. This makes them equal, so OnBackHome and Show(false) see no pending
    /// change.
    /// </summary>
    void OnResultChangeCharactero(Client.RESULTTYPE result, zenlara.protocol.Protocol protocol)
    {
        Indicator.Hide();
        if (result == Client.RESULTTYPE.SUCCESS)
        {
            GameData.Instance.selectedCharactorSno = GameData.Instance._userData.characterSerialNo;
            changedCharacterSerialNo = GameData.Instance._userData.characterSerialNo;
            if (this.gameObject.activeSelf)
            {
                menuSceneController.SetScene(MenuSceneController.SCENE.HOME);
            }
        }
        else
        {
            MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
        }
    }

    /// <summary>
    /// Selecting is allowed only while prepaidMagicPower plus the item's magicCost stays at or
    /// above zero; deselecting always goes through. Afterwards the total magicCost of all selected
    /// slots is stored in prepaymentMagicPower. Example: prepaid 5 and a cost of -8 give -3, so the
    /// item stays unselected.
    /// </summary>
    public void OnClickBoosterItem(BoosterItem target)
    {
        int magicCostTotal = 0;
        int currentPrepaidMagicPower = GameData.Instance._userData.prepaidMagicPower;
        if (!target.isSelected)
        {
            if (currentPrepaidMagicPower + target.magicCost >= 0)
            {
                target.isSelected = true;
                AudioManager.Instance.PlayButtonSE();
                textBoosterDesc.text = target.effectDescription;
            }
        }
        else
        {
            target.isSelected = false;
            AudioManager.Instance.PlayCancelSE();
            textBoosterDesc.text = DEFAULT_BOOSTER_DESC_JP;
        }
        int selectCnt = 0;
        foreach (BoosterItem item in boosterItems)
        {
            if (item.isSelected)
            {
                magicCostTotal += item.magicCost;
                selectCnt++;
            }
        }
        GameData.Instance._userData.prepaymentMagicPower = magicCostTotal;
    }

    public void OnLongtapBoosterItem(BoosterItem target)
    {
        // Shows the description without changing the selection.
        textBoosterDesc.text = target.effectDescription;
    }

    /// <summary>
    /// Callback from the partner items; Update may replace this choice when the scroll index moves.
    /// </summary>
    public void OnSelectPartner(stagePartner partner)
    {
        GameData.Instance.selectedPartner = partner;
        UpdateContents();
    }

    /// <summary>
    /// Scans the first listCnt characters for changedCharacterSerialNo; if none matches,
    /// changedCharacterIndex keeps its old value.
    /// </summary>
    private void SetCharacterIndex(int listCnt)
    {
        for (int i = 0; i < listCnt; i++)
        {
            userCharacter userCharacter = GameData.Instance._userInfo.userCharacterList[i];
            if (userCharacter.characterSerialNo == changedCharacterSerialNo)
            {
                changedCharacterIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Wraps at the start: with 4 characters, index 0 becomes 3.
    /// </summary>
    public void OnLeftArrow()
    {
        AudioManager.Instance.PlayButtonSE();
        int listCount = GameData.Instance._userInfo.userCharacterList.Count;
        this.SetCharacterIndex(listCount);
        if (--changedCharacterIndex < 0)
        {
            changedCharacterIndex = listCount - 1;
        }
        changedCharacterSerialNo = GameData.Instance._userInfo.userCharacterList[changedCharacterIndex].characterSerialNo;
        UpdateContents();
    }

    /// <summary>
    /// Wraps at the end: with 4 characters, index 3 becomes 0.
    /// </summary>
    public void OnRightArrow()
    {
        AudioManager.Instance.PlayButtonSE();
        int listCount = GameData.Instance._userInfo.userCharacterList.Count;
        this.SetCharacterIndex(listCount);
        if (++changedCharacterIndex >= listCount)
        {
            changedCharacterIndex = 0;
        }
        changedCharacterSerialNo = GameData.Instance._userInfo.userCharacterList[changedCharacterIndex].characterSerialNo;
        UpdateContents();
    }
}

/*
 * Runs the character menu. It shows one owned character at a time through a status view, a costume
 * set, a costume list and the scene's model (MenuSceneController.Charactor). The player can page
 * with arrows or a selector, level the character up and put on costumes. changedCharacterNo holds
 * the browsed character's serial, which can differ from userData.characterSerialNo until OnBack or
 * Show(false) sends a ChangeCharacter request. Show(true) must run SetupContent before
 * UpdateContent, because SetupContent creates the status and costumeSet objects that UpdateContent
 * writes to.
 */
using zenlara;
using zenlara.protocol;
using UnityEngine;
using UnityEngine.UI;

public class MenuCharacter : MonoBehaviour
{
	public Text textPage;

	// 能力アップ
	public CharacterLevelUp prefabCharacterLevelUp;

	// 着替え
	public CharacterCostume prefabCharacterCostume;

	public GameObject objArrows;
	public GameObject nodeMenuCharactorStatus;
	public MenuCharactorStatus prefabMenuCharactorStatus;

	/// <summary>
	/// Created on the first SetupContent and reused on every later showing.
	/// </summary>
	[HideInInspector]
	public MenuCharactorStatus status;    

	public GameObject nodeMenuCharactorCostumeSet;
	public MenuCharactorCostumeSet prefabMenuCharactorCostumeSet;

	[HideInInspector]
	public MenuCharactorCostumeSet costumeSet;

	public MenuCharactorCostumeList costumeList;
    public GameObject prefabCharacterLevelUpProduction;
    /// <summary>
    /// Holds at most one level-up effect; SetupContent and each new level-up destroy the old one.
    /// </summary>
    private GameObject characterLevelUpProduction;
	private int currentPage;
	private int maxPages;
	private int costumeSetNo = 0;
	private long charactorSno;
	private int characterId;
	private int costumeHeadId;
	private int costumeTopsId;
	private int costumeBtmsId;
    private userCharacter currentUserCharactor;
    private mstCharacter cuurectMstCharacter;
	private MenuSceneController menuSceneController;
	private readonly string CHARA_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/character.html";

	/// <summary>
	/// Zero-based position of changedCharacterNo in userCharacterList. Update shows it one-based,
	/// so index 2 of 5 reads "3 / 5".
	/// </summary>
	private int characterIndex;
	private long changedCharacterNo;

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		this.textPage.text = string.Empty + (this.characterIndex + 1) + " / " + this.maxPages;
	}

	private void SetupContent()
	{
		menuSceneController = FindObjectOfType<MenuSceneController>();

		this.costumeSetNo = 0;
		this.currentPage = 0;
        // Counted once per Show; the arrow handlers read the list count fresh on every press.
        this.maxPages = GameData.Instance._userInfo.userCharacterList.Count;

		if (this.status == null)
		{
			this.status = Utility.Instantiate<MenuCharactorStatus>(this.prefabMenuCharactorStatus, this.nodeMenuCharactorStatus);
		}

		if (costumeSet == null)
		{
			this.costumeSet = Utility.Instantiate<MenuCharactorCostumeSet>(this.prefabMenuCharactorCostumeSet, this.nodeMenuCharactorCostumeSet);
		}

        this.costumeList.onClickItem = OnClickCosutumeItem;
        // This runs before UpdateContent, so characterId here is from the previous showing (0 on
        // the first). UpdateContent then rebuilds the list with the current id.
        this.costumeList.Show(this.characterId);

        if (characterLevelUpProduction != null)
        {
            GameObject.Destroy(characterLevelUpProduction);
            characterLevelUpProduction = null;
        }
	}

	public void Show(bool b)
	{
		if (b)
		{
			// Browsing starts from the character the user currently has selected.
			GameData.Instance.selectedCharactorSno = GameData.Instance._userData.characterSerialNo;
			this.changedCharacterNo = GameData.Instance._userData.characterSerialNo;

			SetupContent();
			UpdateContent(true);

            // Searches the whole list, as counted above, for the starting character's position.
            this.SetCharacterIndex(this.maxPages);
			FirstDescription();
		}
        else if (this.gameObject.activeSelf && GameData.Instance._userData.characterSerialNo != this.changedCharacterNo)
		{
			SetChangedCharactor();
		}
		this.gameObject.SetActive(b);
	}

	private void FirstDescription()
	{
		if (!GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Chara])
		{
			WebViewController webView = FindObjectOfType<WebViewController>();
			if (webView != null)
			{
				webView.Show("キャラ", CHARA_DESCRIPTION_URL);
			}
			GameData.Instance.isFirst[(int)GameData.FirstDescription.description_Chara] = true;
			GameData.Instance.SaveDescription((int)GameData.FirstDescription.description_Chara);
		}
	}

	private void UpdateContent(bool forceUpdateList = true)
	{
		// Both branches yield changedCharacterNo.
		this.charactorSno = this.changedCharacterNo != GameData.Instance._userData.characterSerialNo ? this.changedCharacterNo : GameData.Instance._userData.characterSerialNo;
        // The result is dereferenced right away, so changedCharacterNo must be a serial in the
        // user's list.
        this.currentUserCharactor = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(this.charactorSno);

        this.characterId = this.currentUserCharactor.characterId;
		this.cuurectMstCharacter = MasterData.Instance.mstCharacterList.FindById(this.characterId);

		this.status.SetData(this.charactorSno);
		this.costumeSet.SetData(this.charactorSno, this.costumeSetNo);

        // Slots 0, 1 and 2 feed the head, tops and bottoms ids passed to the scene model below.
        this.costumeHeadId = this.currentUserCharactor.GetCostumeId(0);
        this.costumeTopsId = this.currentUserCharactor.GetCostumeId(1);
        this.costumeBtmsId = this.currentUserCharactor.GetCostumeId(2);

		// Passing false, as after a level-up, keeps the costume list as it is.
		if (this.costumeList != null && forceUpdateList) {
			this.costumeList.UpdateList(this.characterId);
		}
	
		menuSceneController.Charactor.Set(this.characterId, this.costumeHeadId, this.costumeTopsId, this.costumeBtmsId);
		// Arrows appear only when the user owns more than one character.
		this.objArrows.SetActive(this.maxPages > 1);
	}

	private void OnClickCosutumeItem(CostumeList.DisplayItem item)
	{
		if (item != null)
		{
			AudioManager.Instance.PlayButtonSE();

			CharacterCostume costumeWin = Utility.Instantiate<CharacterCostume>(this.prefabCharacterCostume, MenuPopup.Instance.gameObject);

			if (costumeWin != null && this.cuurectMstCharacter != null)
			{
				// A costume is wearable when it is unisex or its wear sex type matches the
				// character's sex type.
				bool wearable = item.mst.wearSexType == mstCostume.WEAR_SEX_TYPE_UNISEX || item.mst.wearSexType == this.cuurectMstCharacter.sexType;
		        costumeWin.Show(item.costume.costumeSerialNo, wearable, delegate(int ret)
		        {
		            if (ret == (int)MenuPopup.RESULT.OK)
		            {
		                // PutOnCostume returns whether the request was sent; the indicator is
		                // shown only in that case and is hidden by the handler.
		                if ((Client.Instance != null) && Client.Instance.PutOnCostume(this.currentUserCharactor.characterSerialNo, item.costume.costumeSerialNo, delegate(Client.RESULTTYPE result, Protocol protocol)
						{
							Indicator.Hide();
							if (result == Client.RESULTTYPE.SUCCESS)
							{
		                        this.UpdateContent(true);
							}
							else
							{
								MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
							}
		                }))
                        {
                            Indicator.Show(false);
                        }
		            }
		            else if (ret != (int)MenuPopup.RESULT.CANCEL)
		            {
						this.UpdateContent(true);
					}
		        });
			}
		}
	}

    private void SetCharacterIndex(int listCnt)
    {
        // Linear search by serial; if nothing matches, characterIndex keeps its previous value.
        for (int index = 0; index < listCnt; index++)
        {
            if (GameData.Instance._userInfo.userCharacterList[index].characterSerialNo == this.changedCharacterNo)
            {
                this.characterIndex = index;
                break;
            }
        }
    }

	public void OnLeftArrow()
	{
		AudioManager.Instance.PlayButtonSE();

        int listCnt = GameData.Instance._userInfo.userCharacterList.Count;
        // Re-syncs the index first, since OnChange can change changedCharacterNo without touching
        // characterIndex.
        this.SetCharacterIndex(listCnt);

        // Wraps around: with 4 characters, index 0 goes to -1 and then to 3.
        if (--this.characterIndex < 0)
		{
            this.characterIndex = listCnt - 1;
		}
        this.changedCharacterNo = GameData.Instance._userInfo.userCharacterList[this.characterIndex].characterSerialNo;
        this.UpdateContent(true);
	}
	
	public void OnRightArrow()
	{
		AudioManager.Instance.PlayButtonSE();

        int listCnt = GameData.Instance._userInfo.userCharacterList.Count;
        this.SetCharacterIndex(listCnt);

        // Wraps around: with 4 characters, index 3 goes to 4, which is not below 4, so it becomes
        // 0.
        if (++this.characterIndex >= listCnt)
		{
            this.characterIndex = 0;
		}
        this.changedCharacterNo = GameData.Instance._userInfo.userCharacterList[this.characterIndex].characterSerialNo;
        this.UpdateContent(true);
	}

    public void OnLevelUp()
    {
		long serialNo = this.changedCharacterNo;
        userCharacter chr = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(serialNo);
		if (chr != null)
		{
			int characterId = chr.characterId;
			mstCharacter mst = MasterData.Instance.mstCharacterList.FindById(characterId);
			if (mst != null)
			{
				AudioManager.Instance.PlayButtonSE();

				int currentLevel = chr.characterLevel;
				int mxLevel = mst.maxLevel;
				// At or above the master max level, only a dialog is shown and no window opens.
				if (currentLevel >= mxLevel)
				{
					MenuPopup.Instance.ShowDialogOK(string.Empty, "最大レベルです。", null, true);
					return;
				}

                CharacterLevelUp win = MenuPopup.Instance.AddChild<CharacterLevelUp>(null, this.prefabCharacterLevelUp);

				if (win != null)
                {
                    // Uses currentUserCharactor, which UpdateContent has set from
                    // changedCharacterNo.
                    win.SetData(this.currentUserCharactor, delegate(int ret)
                    {
                        if (ret == (int)MenuPopup.RESULT.OK)
                        {
                            if (characterLevelUpProduction != null)
                            {
                                GameObject.Destroy(characterLevelUpProduction);
                            }
                            AudioManager.Instance.StopJingle();
                            AudioManager.Instance.PlayJingle("rq_jin_02", 1f);
                            characterLevelUpProduction = Utility.Instantiate(prefabCharacterLevelUpProduction, this.gameObject);
                            characterLevelUpProduction.SetActive(true);

                            menuSceneController.Charactor.OnLevelup();
                            // Passing false refreshes status and model without rebuilding the
                            // costume list.
                            UpdateContent(false);
                        }
                    });
				}
			}
		}
	}

	public void OnChange()
	{
		AudioManager.Instance.PlayButtonSE();
        GameObject objSelect = MenuPopup.showCharacterSelect(changedCharacterNo);
        if (objSelect != null)
        {
            CharacterSelect selector = objSelect.GetComponent<CharacterSelect>();
            selector.onSelectDelegate = delegate(long serialNo)
            {
                // Picking the same character changes nothing.
                if (serialNo != this.changedCharacterNo)
                {
                    this.changedCharacterNo = serialNo;
                    this.UpdateContent(true);
                }
            };
        }
	}

	public void OnDetail()
	{
		AudioManager.Instance.PlayButtonSE();
		userCharacterList l = GameData.Instance._userInfo.userCharacterList;
		mstCharacterList mstL = MasterData.Instance.mstCharacterList;
		if (l != null && mstL != null) {
            long serialNo = this.changedCharacterNo;
            userCharacter chr = l.FindBySerialNo(serialNo);
            if (chr != null)
            {
                int characterId = chr.characterId;
                mstCharacter mst = mstL.FindById(characterId);

                if (mst != null)
                {
                    MenuPopup.Instance.showCharacterDetail(chr, mst);
                }
            }
        }
	}

	public void OnBack()
	{
		AudioManager.Instance.PlayCancelSE();

        // With an uncommitted choice, going back sends the change request; the result handler
        // switches to home.
        if (GameData.Instance._userData.characterSerialNo != this.changedCharacterNo)
		{
			SetChangedCharactor();
		}
		else
		{
			MenuSceneController menu = FindObjectOfType<MenuSceneController>();
			menu.SetScene(MenuSceneController.SCENE.HOME);
		}
	}

	private void SetChangedCharactor()
	{
        userCharacter userCharacter = GameData.Instance._userInfo.userCharacterList.FindBySerialNo(this.changedCharacterNo);
        if (userCharacter != null)
        {
            ChangeCharacter(userCharacter);
        }
	}

	public void ChangeCharacter(userCharacter c)
	{
		// The indicator is shown only when the request was sent, and the result handler hides it.
		if ((Client.Instance != null) && Client.Instance.ChangeCharacter(c.characterSerialNo, OnResultChangeCharactero)) 
		{
			Indicator.Show(false);
		}
    }

    private void OnResultChangeCharactero(Client.RESULTTYPE result, Protocol protocol)
    {
        Indicator.Hide();
        if (result == Client.RESULTTYPE.SUCCESS)
        {
            GameData.Instance.selectedCharactorSno = GameData.Instance._userData.characterSerialNo;
            GameData.Instance._userData.characterSerialNo = GameData.Instance._userData.characterSerialNo;
            this.changedCharacterNo = GameData.Instance._userData.characterSerialNo;

			// When the change came from Show(false), the object is deactivated at the end of Show,
			// so the handler does not switch scenes if it runs after that.
			if (this.gameObject.activeSelf)
			{
	            MenuSceneController menu = FindObjectOfType<MenuSceneController>();
	            menu.SetScene(MenuSceneController.SCENE.HOME);
			}
        }
        else
        {
	        MenuPopup.Instance.ShowAPIErrorDialog(result, protocol, null);
		}
    }
}

/*
 * Fills one quest row from a master quest and the player's progress on it: name, clear condition,
 * action point cost, clear count, type and status icons, tutorial button state and up to four
 * reward slots. Its button forwards the quest to the parent InGameQuest.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class InGameQuestItem : MonoBehaviour {

    [FormerlySerializedAs("iconQuestTypeStory")] public GameObject iconQuestTypeStory;
    [FormerlySerializedAs("iconQuestTypeBoss")] public GameObject iconQuestTypeBoss;
    [FormerlySerializedAs("iconQuestTypeFree")] public GameObject iconQuestTypeFree;
    [FormerlySerializedAs("iconQuestTypeEvent")] public GameObject iconQuestTypeEvent;
	[FormerlySerializedAs("iconNew")] public GameObject iconNew;
    [FormerlySerializedAs("iconClear")] public GameObject iconClear;
    [FormerlySerializedAs("textQuestName")] public Text textQuestName;
    [FormerlySerializedAs("textConditions")] public Text textConditions;
    [FormerlySerializedAs("textAPNum")] public Text textAPNum;
    [FormerlySerializedAs("textClearNum")] public Text textClearNum;
    [FormerlySerializedAs("iconReward")] public Image[] iconReward;
    [FormerlySerializedAs("iconRewardBG")] public Image[] iconRewardBG;
    [FormerlySerializedAs("iconRewardCmpl")] public Image[] iconRewardCmpl;
	[FormerlySerializedAs("btnQuest")] public Button btnQuest;

    private mstQuest mst;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData( mstQuest mst, userStageQuest quest )
    {
		this.mst = mst;

        textQuestName.text = mst.questName;

        // Falls back to "<N/A>" when the condition list or the matching condition type is missing.
        string conditionName = "<N/A>";
        if (MasterData.Instance.mstQuestClearConditionTypeList != null)
        {
            mstQuestClearConditionType conditionType = MasterData.Instance.mstQuestClearConditionTypeList.FindByType((int)mst.clearConditionType);
            if (conditionType != null)
            {
                conditionName = conditionType.conditionTypeName;
            }
        }

        textConditions.text = conditionName;
        textAPNum.text = mst.useActionPoint.ToString();
        textClearNum.text = quest.clearCnt.ToString();

        // Each of the four type icons is shown only for its own quest type, so any other type
        // shows none.
        iconQuestTypeStory.SetActive(mst.questType == mstQuest.QUEST_TYPE.STORY);
        iconQuestTypeBoss.SetActive(mst.questType == mstQuest.QUEST_TYPE.BOSS);
        iconQuestTypeFree.SetActive(mst.questType == mstQuest.QUEST_TYPE.FREE);
        iconQuestTypeEvent.SetActive(mst.questType == mstQuest.QUEST_TYPE.EVENT);

        // A quest never played counts as new, and one cleared at least once gets the clear mark.
        iconNew.SetActive(quest.playCnt == 0);
        iconClear.SetActive(quest.clearCnt > 0);

		// チュートリアル時のボタン設定
		bool enableQuest = true;
		// During the tutorial the cost is shown as 0, and a quest that has been both played and
		// cleared is locked so it cannot be picked again.
		if (Main.Instance.IsTutrial ()) {
			textAPNum.text = "0";

			if( quest.playCnt > 0 && quest.clearCnt > 0 )
			{
				enableQuest = false;
			}
		}
		this.btnQuest.interactable = enableQuest;

        // クエスト報酬アイコンの設定（０の場合は未表示）
        int rewardIndex = 0;
        if (mst.dropType1 != 0)
        {
            SetRewardIcon(rewardIndex++, mst.dropType1, mst.dropId1, mst.dropCnt1, quest.isGotDropReward1, false );
        }
        if (mst.dropType2 != 0)
        {
            SetRewardIcon(rewardIndex++, mst.dropType2, mst.dropId2, mst.dropCnt2, quest.isGotDropReward2, false);
        }
        if (mst.dropType3 != 0)
        {
            SetRewardIcon(rewardIndex++, mst.dropType3, mst.dropId3, mst.dropCnt3, quest.isGotDropReward3, false);
        }
        if (mst.completeDropType != 0 )
        {
            SetRewardIcon(rewardIndex++, mst.completeDropType, mst.completeDropId, mst.completeDropCnt, quest.isGotCompleteReward, true );
        }

        // Slots from the first unused one up to iconRewardBG.Length are hidden, using the same
        // index in iconReward, so both arrays must be at least that long.
        for( int i = rewardIndex; i < iconRewardBG.Length; i++)
        {
            iconReward[i].gameObject.SetActive(false);
            iconRewardBG[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Draws one reward slot. A collected reward gets its type's icon and an uncollected one the
    /// iconQuestion sprite. The background is then shown, and the completion marker appears only
    /// for the completion reward. Indexes past iconReward are ignored.
    /// </summary>
    private void SetRewardIcon(int idx, int dropType, int dropId, int dropCnt, bool isGet, bool complete)
    {
        if (idx < iconReward.Length)
        {
			// 未取得アイテムはアイコンを隠す
			if( isGet )
			{
				// Crystal and magic types use default icons with id 0; character, costume and
				// booster look up dropId; any other type leaves the previous sprite in place.
				switch (dropType) 
				{
				case (int)PresentType.MAGIC_CRYSTAL:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.DEFAULT_MAGIC_CRYSTAL, 0, iconReward [idx]);
					break;
				case (int)PresentType.CRYSTAL:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.DEFAULT_CRYSTAL, 0, iconReward [idx]);
					break;
				case (int)PresentType.MAGIC:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.DEFAULT_MAGIC, 0, iconReward [idx]);
					break;
				case (int)PresentType.CHARACTOR:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.CHARACTOR, dropId, iconReward [idx]);
					break;
				case (int)PresentType.COSTUME:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.COSTUME, dropId, iconReward [idx]);
					break;
				case (int)PresentType.BOOSTER:
					AssetDataBank.Instance.GetIcon (AssetDataBank.ICON_TYPE.BOOSTER, dropId, iconReward [idx]);
					break;
				}
			}
			else
			{
                if (AssetDataBank.Instance.iconQuestion == null)
                {
                    Debug.Log("iconQuestion is null");
                }

                // Assigned even when null, and the log above is the only notice.
                iconReward[idx].sprite = AssetDataBank.Instance.iconQuestion;

            }
            iconRewardBG[idx].gameObject.SetActive(true);
            iconRewardCmpl[idx].gameObject.SetActive(complete);
        }
    }

    public void OnOK()
	{
        AudioManager.Instance.PlayButtonSE();

        // Without a parent InGameQuest the tap does nothing beyond the sound.
        InGameQuest scene = GetComponentInParent<InGameQuest>();
        if( scene != null )
        {
            scene.OnSelect(mst);
        }
    }
}

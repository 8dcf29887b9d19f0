/*
 * Quest selection popup for the stage chosen in GameData. On Start it shows the stage name and
 * rebuilds the scroll list with one InGameQuestItem per user quest whose master entry belongs to
 * that world, area and stage. A chosen quest is passed on to MenuSceneController.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using zenlara;

public class InGameQuest : MonoBehaviour {

    [FormerlySerializedAs("scrollContentView")] public GameObject scrollContentView;
    [FormerlySerializedAs("prefabInGameQuestItem")] public GameObject prefabInGameQuestItem;

    public Text textStageName;
	
	public int worldId;
	public int areaId;
	public int stageId;

	// Use this for initialization
	void Start () {
		UpdateList ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void UpdateList()
	{
		// The selected ids are copied into the public fields so the filter below compares against
		// them.
		worldId = GameData.Instance.selectedWorldId;
		areaId = GameData.Instance.selectedAreaId;
		stageId = GameData.Instance.selectedStageId;

		string stageName = "<N/A>";
		mstStage mstStage = MasterData.Instance.mstStageList.FindById (worldId, areaId, stageId);
		if (mstStage != null) {
			stageName = mstStage.stageDetailName;
		}
		textStageName.text = stageName;

		// スクロールリストの削除
		foreach (Transform child in scrollContentView.transform) {
			Destroy (child.gameObject);
		}

		// マスターデータ取得
		mstQuestList questList = MasterData.Instance.mstQuestList;
		userStageQuestList userQuestList = GameData.Instance._userInfo.userStageQuestList;

		// If either list is missing, no rows are shown.
		if (userQuestList != null && questList != null) {
			// This sorts the user's own list in place, highest questId first.
			userQuestList.Sort((userStageQuest a, userStageQuest b) => { return b.questId - a.questId; });
			foreach (userStageQuest userQuest in userQuestList) {
				int questId = userQuest.questId;

				mstQuest quest = questList.FindByQuestId (questId);
				if (quest != null && 
				    quest.worldId == worldId && 
				    quest.areaId == areaId && 
				    quest.stageId == stageId) {
					// リストに表示
					GameObject oListItem = Utility.Instantiate ( prefabInGameQuestItem, scrollContentView );
					if (oListItem != null) {
						oListItem.gameObject.GetComponent<InGameQuestItem> ().SetData (quest, userQuest);
						oListItem.gameObject.SetActive (true);
					}
				}

			}
		}
		
	}

	void Close()
	{
		MenuPopup.Instance.Close (gameObject);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE ();
		Close ();
	}

	public void OnSelect(mstQuest mst)
	{
        UnityEngine.Object.FindObjectOfType<MenuSceneController>().OnSelectQuest(mst.questId);
    }
}

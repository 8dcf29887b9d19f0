using UnityEngine;

/// <summary>
/// Home map section. A tapped StageSelectPiece selects its stage and opens the quest list.
/// </summary>
public class MenuStageSelect : MonoBehaviour
{
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void OnSelectStage(StageSelectPiece piece)
	{
		GameData.Instance.selectedWorldId = piece.worldId;
		GameData.Instance.selectedAreaId = piece.areaId;
		GameData.Instance.selectedStageId = piece.stageId;
		MenuPopup.Instance.ShowInGameQuest();
	}
}

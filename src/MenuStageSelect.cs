using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Home map section: one page per area the user has opened, with a piece over the map node of each
/// opened stage, the area name banner, and the arrows that page between the opened areas. A tapped
/// StageSelectPiece selects its stage and opens the quest list.
/// </summary>
public class MenuStageSelect : MonoBehaviour
{
	public StageSelectPiece prefabStageSelectPiece;
	public StageSelectArea stageSelectArea;
	public StageSelectArrow stageSelectArrow;
	// The map's areas; each holds the nodes of its stages (StageIconNode gives the stage).
	public MenuAreaInfo[] areaInfoList;

	private int areaIndex = -1;
	private List<StageSelectPiece> pieces = new List<StageSelectPiece>();

	public void Show(bool show)
	{
		gameObject.SetActive(show);
		if (show)
		{
			// The first page is the last area opened.
			SetArea(areaIndex >= 0 ? areaIndex : NextOpened(areaInfoList.Length, -1));
		}
	}

	/// <summary>
	/// Shows the page of areaInfoList[index]; -1 (no opened area) shows no piece.
	/// </summary>
	private void SetArea(int index)
	{
		areaIndex = index;
		foreach (StageSelectPiece p in pieces)
		{
			Destroy(p.gameObject);
		}
		pieces.Clear();

		if (index >= 0)
		{
			MenuAreaInfo area = areaInfoList[index];
			userStageList stages = GameData.Instance._userInfo.userStageList;
			foreach (GameObject node in area.StatgeNodes)
			{
				int stageId = node.GetComponent<StageIconNode>().stageId;
				mstStage mst = MasterData.Instance.mstStageList.FindById(area.worldId, area.areaId, stageId);
				if (mst != null && stages != null && stages.FindById(stageId) != null)
				{
					StageSelectPiece piece = zenlara.Utility.Instantiate(prefabStageSelectPiece, gameObject);
					piece.SetData(node, area.worldId, area.areaId, stageId, mst.stageName);
					pieces.Add(piece);
				}
			}
			stageSelectArea.Show(area.worldId, area.areaId);
		}
		stageSelectArrow.SetData(NextOpened(index, -1) >= 0, NextOpened(index, 1) >= 0);
	}

	/// <summary>
	/// The index of the nearest opened area from index in the step's direction, or -1 (with no
	/// opened area at all, -1 both ways).
	/// </summary>
	private int NextOpened(int index, int step)
	{
		userAreaList opened = GameData.Instance._userInfo.userAreaList;
		for (int i = index + step; i >= 0 && i < areaInfoList.Length; i += step)
		{
			if (opened != null && opened.FindById(areaInfoList[i].areaId) != null)
			{
				return i;
			}
		}
		return -1;
	}

	// The arrows' buttons: StageSelectArrow plays the sound, the page changes here.
	public void OnPrevArea()
	{
		int i = NextOpened(areaIndex, -1);
		if (i >= 0)
		{
			SetArea(i);
		}
	}

	public void OnNextArea()
	{
		int i = NextOpened(areaIndex, 1);
		if (i >= 0)
		{
			SetArea(i);
		}
	}

	public void OnSelectStage(StageSelectPiece piece)
	{
		GameData.Instance.selectedWorldId = piece.worldId;
		GameData.Instance.selectedAreaId = piece.areaId;
		GameData.Instance.selectedStageId = piece.stageId;
		MenuPopup.Instance.ShowInGameQuest();
	}
}

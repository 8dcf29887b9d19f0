using zenlara;
using zenlara.protocol;
using UnityEngine;

/// <summary>
/// ミッション: today's daily missions and the normal ones, each with its progress. An achieved
/// mission (status 1) is received from its row; a received one (status 2) shows as done.
/// </summary>
public class Mission : MonoBehaviour
{
	private readonly string MISSION_DESCRIPTION_URL = "http://help.example/app/zenlara/view/help/mission.html";

	public MissionItem prefabMissionItem;
	public GameObject gridDaily;
	public GameObject gridNormal;

	void Start()
	{
		// A false return means no request went out, so the popup closes at once.
		if (Client.Instance != null && Client.Instance.GetMissionInfo(OnResultGetMissionInfo))
		{
			Indicator.Show(false);
			FirstDescription();
		}
		else
			Close();
	}

	private void FirstDescription()
	{
		int idx = (int)GameData.FirstDescription.description_Mission;
		if (!GameData.Instance.isFirst[idx])
		{
			WebViewController webView = FindObjectOfType<WebViewController>();
			if (webView != null)
			{
				webView.Show("ミッション", MISSION_DESCRIPTION_URL);
			}
			GameData.Instance.isFirst[idx] = true;
			GameData.Instance.SaveDescription(idx);
		}
	}

	/// <summary>
	/// Rebuilds both lists from the cached user info.
	/// </summary>
	private void UpdateList()
	{
		foreach (GameObject grid in new GameObject[] { gridDaily, gridNormal })
		{
			for (int i = 0; i < grid.transform.childCount; ++i)
			{
				Destroy(grid.transform.GetChild(i).gameObject);
			}
		}
		userMissionDailyList dailyList = GameData.Instance._userInfo.userMissionDailyList;
		if (dailyList != null)
		{
			foreach (userMissionDaily m in dailyList)
			{
				AddItem(gridDaily).SetData(m.missionSeq, m.missionId, m.progressValue, m.targetValue, m.status, m.receiveLimitMsg);
			}
		}
		userMissionNormalList normalList = GameData.Instance._userInfo.userMissionNormalList;
		if (normalList != null)
		{
			foreach (userMissionNormal m in normalList)
			{
				AddItem(gridNormal).SetData(0, m.missionId, m.progressValue, m.targetValue, m.status, string.Empty);
			}
		}
	}

	private MissionItem AddItem(GameObject grid)
	{
		GameObject item = Utility.Instantiate(prefabMissionItem.gameObject, grid);
		item.SetActive(true);
		return item.GetComponent<MissionItem>();
	}

	/// <summary>
	/// A daily mission is received by its missionSeq, a normal one by its missionId (missionSeq 0).
	/// </summary>
	public void OnReceive(long missionSeq, int missionId)
	{
		AudioManager.Instance.PlayButtonSE();
		if (Client.Instance != null && Client.Instance.ReceiveMissionReward(missionSeq, missionId, OnResultReceiveMissionReward))
		{
			Indicator.Show(false);
		}
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		Close();
	}

	private void Close()
	{
		MenuPopup.Instance.Close(gameObject);
	}

	private void OnResultGetMissionInfo(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();
		if (result == Client.RESULTTYPE.SUCCESS)
		{
			UpdateList();
		}
		else
		{
			Close();
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
		}
	}

	private void OnResultReceiveMissionReward(Client.RESULTTYPE result, Protocol protocol)
	{
		Indicator.Hide();
		if (result == Client.RESULTTYPE.SUCCESS)
		{
			UpdateList();
		}
		else
		{
			MenuPopup.Instance.ShowAPIErrorDialog(result, protocol);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mission list: name and description from the master, progress, the daily
/// receive limit, and the receive button (status 1) or the done mark (status 2).
/// </summary>
public class MissionItem : MonoBehaviour
{
	public Text textName;
	public Text textDescription;
	public Text textProgress;
	public Text textLimit;
	public GameObject buttonReceive;
	public GameObject iconDone;

	private long missionSeq;
	private int missionId;

	public void SetData(long missionSeq, int missionId, int progressValue, int targetValue, int status, string receiveLimitMsg)
	{
		this.missionSeq = missionSeq;
		this.missionId = missionId;
		mstMission mst = MasterData.Instance.mstMissionList.FindById(missionId);
		textName.text = mst != null ? mst.missionName : string.Empty;
		textDescription.text = mst != null ? mst.description : string.Empty;
		textProgress.text = progressValue + " / " + targetValue;
		textLimit.text = receiveLimitMsg;
		buttonReceive.SetActive(status == 1);
		iconDone.SetActive(status == 2);
	}

	/// <summary>
	/// Passes the tap to the open Mission popup.
	/// </summary>
	public void OnReceive()
	{
		Mission mission = FindObjectOfType<Mission>();
		if (mission != null)
			mission.OnReceive(missionSeq, missionId);
	}
}

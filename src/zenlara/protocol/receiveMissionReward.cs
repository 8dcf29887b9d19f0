/*
 * Builds the receiveMissionReward request naming one mission. The no-argument Create scans daily
 * missions for status 1 and takes that mission's missionSeq. Only if that leaves missionSeq at
 * zero does it scan normal missions and take a missionId, so at most one of the two values sent is
 * nonzero.
 */
using System.Data;

namespace zenlara.protocol
{
	public class receiveMissionReward : Protocol
	{
		public receiveMissionReward() : base("receiveMissionReward")
		{
		}
		public override bool Create()
		{
			long missionSeq = 0L;
			int missionId = 0;
			// missionId is always 0 at this point, so the daily list is always scanned.
			if (missionId == 0)
			{
				userMissionDailyList userMissionDailyList = GameData.Instance._userInfo.userMissionDailyList;
				if (userMissionDailyList != null)
				{
					for (int i = 0; i < userMissionDailyList.Count; i++)
					{
						userMissionDaily userMissionDaily = userMissionDailyList[i];
						// There is no break, so when several entries have status 1 the last one in
						// the list wins.
						if (userMissionDaily.status == 1)
						{
							missionSeq = userMissionDaily.missionSeq;
							missionId = 0;
						}
					}
				}
			}
			// A daily match whose missionSeq is 0 counts as no match and lets the normal list be
			// scanned.
			if (missionSeq == 0L)
			{
				userMissionNormalList userMissionNormalList = GameData.Instance._userInfo.userMissionNormalList;
				if (userMissionNormalList != null)
				{
					for (int j = 0; j < userMissionNormalList.Count; j++)
					{
						userMissionNormal userMissionNormal = userMissionNormalList[j];
						if (userMissionNormal.status == 1)
						{
							missionSeq = 0L;
							missionId = userMissionNormal.missionId;
						}
					}
				}
			}
			return this.Create(missionSeq, missionId);
		}
		public bool Create(long missionSeq, int missionId)
		{
			base.Create();
			this.joRequest.SetField("missionSeq", missionSeq);
			this.joRequest.SetField("missionId", missionId);
			return true;
		}
	}
}

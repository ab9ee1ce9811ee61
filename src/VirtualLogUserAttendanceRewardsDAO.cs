using UnityEngine;
using System;

#if USE_VIRTUAL_SERVER
public class VirtualLogUserAttendanceRewardsDAO {

public VirtualLogUserAttendanceRewardsDAO() {}

public int checkReceivedAttendanceReward()
{
	VirtualLogUserAttendanceRewardDB logUserAttendanceRewardDB = VirtualLogUserAttendanceRewardDB.get();
	if (string.IsNullOrEmpty(logUserAttendanceRewardDB.supply_date))
	{
		return 0;
	}
	DateTime lastReceivedDate = DateTime.Parse(logUserAttendanceRewardDB.supply_date);
	if (lastReceivedDate == System.DateTime.Today)		// 서버 날짜 당일
	{
		return 1;
	}
	return 0;
}

public int readAttendanceRewardCount(int uidx)
{
	VirtualLogUserAttendanceRewardDB logUserAttendanceRewardDB = VirtualLogUserAttendanceRewardDB.get();
	return logUserAttendanceRewardDB.reward_count;
}

}
#endif

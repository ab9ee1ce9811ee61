/*
 * Builds the weekly attendance view. If the stored week differs from the current week of the year,
 * the stored count is reset to 0 and saved. Otherwise the count and completion flag are read from
 * the DAO. The reply also lists every row of the attendance reward table.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostAttendance : VirtualServerPost
{
    public VirtualServerPostAttendance() { }

    public override string post(string sendPacket)
    {
        // Parses with JsonUtility directly, which gives the same result as the base fromJson
        // helper.
        CS_Attendance cs = JsonUtility.FromJson<CS_Attendance>(sendPacket);

        VirtualLogUserAttendanceRewardsDAO dao = new VirtualLogUserAttendanceRewardsDAO();

        VirtualAttendanceEventsDAO eventDAO = new VirtualAttendanceEventsDAO();
        
        int reward_count = 0; // 이벤트기간내 출석일수
        int attendance_flag = 0; // 이벤트기간내 출석이벤트 완료 플래그

        VirtualLogUserAttendanceRewardDB logAttendanceDB = VirtualLogUserAttendanceRewardDB.get();
        int attendance_week = SA_NonMonoSingleton<VirtualServerUtil>.Instance.getWeekOfYear();
        // Example: stored week 12 and current week 13 reset the count to 0 and leave the flag at
        // 0. With both at 12, the count and flag come from the DAO.
        if (attendance_week != logAttendanceDB.week) // 주차가 바뀌었을때
        {
            reward_count = 0;
            logAttendanceDB.week = attendance_week;
            logAttendanceDB.reward_count = 0;
            // Persisted so the new week and zero count outlast this request.
            VirtualDB.update<VirtualLogUserAttendanceRewardDB>(logAttendanceDB);
        }
        else // 이번주 출석기록이 있을때
        {
            reward_count = dao.readAttendanceRewardCount(cs.uidx);
            attendance_flag = dao.checkReceivedAttendanceReward();
        }
        
        SC_Attendance sc = new SC_Attendance();
        sc.login_count = reward_count;
        sc.attendance_flag = attendance_flag;

        // The whole table is sent whatever the user's count. The client gets every day's reward
        // row, not only the ones reached.
        List<TBAttendanceReward>.Enumerator enumerator = SingletonMonoBehaviour<TableManager>.Instance.getAttendanceRewardEnumerator();
        while (enumerator.MoveNext())
        {
            TBAttendanceReward tbdata = enumerator.Current;
            SC_Attendance.RollBook bookData = new SC_Attendance.RollBook();
            bookData.login_count = tbdata.LoginCount;
            bookData.item_type = tbdata.ItemType;
            bookData.item_idx = tbdata.ItemIdx;
            bookData.item_count = tbdata.ItemCount;
            sc.roll_book.Add(bookData);
        }

        return toJson(sc);
    }
}

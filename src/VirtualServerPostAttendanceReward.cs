/*
 * Claims one day of the weekly attendance reward. It refuses when the flag says all rewards are
 * taken (code 2025) or when the requested day is not the next one (code 2093). It also refuses
 * when receiveReward fails (code 1008). On success it returns gold, cash and hook read afterwards
 * with isGift = 1.
 */
using UnityEngine;

public class VirtualServerPostAttendanceReward : VirtualServerPost
{
    public VirtualServerPostAttendanceReward() { }

    public override string post(string sendPacket)
    {
        CS_AttendanceReward cs = fromJson<CS_AttendanceReward>(sendPacket);

        VirtualLogUserAttendanceRewardsDAO logDAO = new VirtualLogUserAttendanceRewardsDAO();
        int attendance_flag = logDAO.checkReceivedAttendanceReward();
        if (attendance_flag == 1) // 출석 모두 완료상태
        {
            SC_Base err = new SC_Base();
            err.code = 2025;
            return toJson(err);
        }

        int rewardCount = logDAO.readAttendanceRewardCount(cs.uidx);
        // Example: with 2 days recorded only day 3 is accepted. Day 2 or day 4 gets code 2093.
        if (cs.day != (rewardCount + 1)) // 현재 출석회차 체크 (이어서 출석하지 않으면 에러)
        {
            SC_Base err = new SC_Base();
            err.code = 2093;
            return toJson(err);
        }

        VirtualAttendanceEventsDAO eventDAO = new VirtualAttendanceEventsDAO();
        // Runs only after both checks pass. A false result gives code 1008, and nothing after this
        // point runs.
        if (eventDAO.receiveReward(cs.uidx, cs.day) == false)
        {
            SC_Base err = new SC_Base();
            err.code = 1008;
            return toJson(err);
        }
        
        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        // Read after receiveReward, so any change it made to gold, cash or hook is in the reply.
        VirtualUserGameDB gameDB = dao.readUserGame(cs.uidx);

        SC_AttendanceReward sc = new SC_AttendanceReward();
        sc.gold = gameDB.gold;
        sc.cash = gameDB.cash;
        sc.hook = gameDB.hook;
        sc.isGift = 1;
        return toJson(sc);
    }
}

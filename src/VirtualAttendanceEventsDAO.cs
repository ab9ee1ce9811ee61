/*
 * Grants an attendance reward: it finds the reward row for the given count and sends that row's
 * item type, index and count to the user's gift box.
 */
using UnityEngine;

public class VirtualAttendanceEventsDAO
{
    public bool receiveReward(int uidx, int rewardCount) 
    {
        VirtualAttendanceEventDB attendanceEventDB = VirtualAttendanceEventDB.get();
        
        TBAttendanceReward attendanceReward = TableManager.Instance.getAttendanceReward(rewardCount);
        // An unknown count logs an error and returns false without sending anything.
        if (attendanceReward == null)
        {
            Debug.LogErrorFormat("Not find attendance event rewardCount {0}", rewardCount);
            return false;
        }

        VirtualUserGiftBoxesDAO virtualUserGiftBoxesDAO = new VirtualUserGiftBoxesDAO();
        virtualUserGiftBoxesDAO.sendAttendanceReward(uidx, attendanceReward.ItemType, attendanceReward.ItemIdx, attendanceReward.ItemCount);

        return true;
    }
}

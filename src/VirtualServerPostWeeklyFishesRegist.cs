/*
 * Marks a fish as accomplished in the weekly fishes data. The reply defaults to status 0. It
 * becomes 2 only when the fish is grade 7, is in a none or unaccomplished state and setStatus
 * succeeds; in that case the changed data is saved.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostWeeklyFishesRegist : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_WeeklyFishesRegist request = fromJson<CS_WeeklyFishesRegist>(sendPacket);
        VirtualWeeklyFishesDB virtualWeeklyFishesDB = VirtualWeeklyFishesDB.get();

        virtualWeeklyFishesDB.checkResetTick();

        SC_WeeklyFishesRegist sc_fishesRegist = new SC_WeeklyFishesRegist();
        sc_fishesRegist.fish_idx = request.fish_idx;
        sc_fishesRegist.status = 0;

        if (request.fish_grade == 7)
        {
            Global.eWeeklyFishesStatus status = virtualWeeklyFishesDB.getStatus(request.fish_idx);

            // Because of &&, setStatus runs only after isEnableRegist passes, and the data is
            // written back only when setStatus reports true.
            if (isEnableRegist(status) && virtualWeeklyFishesDB.setStatus(request.fish_idx, eWeeklyFishesStatus.accomplished))
            {
                sc_fishesRegist.status = 2;
                VirtualDB.update<VirtualWeeklyFishesDB>(virtualWeeklyFishesDB);
            }
        }

        return toJson(sc_fishesRegist);
    }

    /// <summary>
    /// Only none or unaccomplished fish can register, so an accomplished or rewarded fish
    /// cannot be set back.
    /// </summary>
    private bool isEnableRegist(Global.eWeeklyFishesStatus status)
    {
        if (status == Global.eWeeklyFishesStatus.none || status == Global.eWeeklyFishesStatus.unaccomplished)
        {
            return true;
        }

        return false;
    }
}

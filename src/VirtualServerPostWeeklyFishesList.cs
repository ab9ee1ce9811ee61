/*
 * Lists the status of each fish in the weekly fishes data, copying only the fish index and status
 * into the reply.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostWeeklyFishesList : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_WeeklyFishesList request = JsonUtility.FromJson<CS_WeeklyFishesList>(sendPacket);
        VirtualWeeklyFishesDB virtualWeeklyFishesDB = VirtualWeeklyFishesDB.get();

        // The reset check runs before reading so any pending reset is applied to the statuses that
        // get copied.
        virtualWeeklyFishesDB.checkResetTick();

        SC_WeeklyFishesList sc_weeklyFishes = new SC_WeeklyFishesList();

        foreach (VirtualWeeklyFishesDB.WeeklyFishes vWeeklyFishes in virtualWeeklyFishesDB.weeklyFishes)
        {
            SC_WeeklyFishesList.WeeklyFishes toFishes = new SC_WeeklyFishesList.WeeklyFishes();
            toFishes.fish_idx = vWeeklyFishes.fish_idx;
            toFishes.status = vWeeklyFishes.status;

            sc_weeklyFishes.weeklyFishes.Add(toFishes);
        }

        return toJson(sc_weeklyFishes);
    }
}

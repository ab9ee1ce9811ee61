/*
 * Returns caught-species counts per map group and the fish-book entries flagged as new. The new
 * flags are then removed, so each alert is sent once.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostFishBook : VirtualServerPost
{
    public VirtualServerPostFishBook() { }

    public override string post(string sendPacket)
    {
        CS_FishBook cs = fromJson<CS_FishBook>(sendPacket);

        SC_FishBook sc = new SC_FishBook();

        VirtualLogUserCaughtFishesDAO logDAO = new VirtualLogUserCaughtFishesDAO();
        sc.fish_count = logDAO.readCaughtFishSpeciesCountPerMapGroup(cs.uidx);

        VirtualFishBooksDAO dao = new VirtualFishBooksDAO();
        // Copied into a new list before removeNewAlert runs. The reply keeps these entries even if
        // that call empties the collection they came from.
        sc.fish_book = new List<int>(dao.readFishBookNewAlert(cs.uidx));
        dao.removeNewAlert(cs.uidx);

        return toJson(sc);
    }
}

/*
 * Adds one to the total caught-fish counter on the record from VirtualUserGameDB.get(), saves it
 * with VirtualDB.update, and returns the new total. The request string is not parsed.
 */
using UnityEngine;

public class VirtualServerPostCaughtFishCount : VirtualServerPost
{
    public VirtualServerPostCaughtFishCount() { }

    public override string post(string sendPacket)
    {
        VirtualUserGameDB db = VirtualUserGameDB.get();
        db.totalCaughtFishCount += 1;
        VirtualDB.update<VirtualUserGameDB>(db);

        SC_CaughtFishCount sc = new SC_CaughtFishCount();
        sc.totalCaughtFishCount = db.totalCaughtFishCount;
        return toJson(sc);
    }
}

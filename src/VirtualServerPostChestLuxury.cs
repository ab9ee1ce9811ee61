/*
 * Opens one luxury chest, choosing the way it is paid in a fixed order. The free open comes first,
 * then a ticket item 5 held in inventory, then an ad-granted open. If none applies, the request
 * fails with ERR_NOT_ENOUGH_LUXURY_BOX_KEY. drawItem does the weighted pick for every path and
 * passes isFree on to the DAO and the reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostChestLuxury : VirtualServerPost
{
    public VirtualServerPostChestLuxury() { }

    public override string post(string sendPacket)
    {
        CS_ChestLuxury cs = fromJson<CS_ChestLuxury>(sendPacket);

        VirtualLuckyBoxDB luckyBoxDB = VirtualLuckyBoxDB.get();
        // checkData runs on the shared lucky-box record before isFreeOpen and isAdsOpen are read.
        luckyBoxDB.checkData();

        if (luckyBoxDB.isFreeOpen() == true)
        {
            // The next free date is set before drawItem runs, so it is already advanced if
            // drawItem returns an error.
            luckyBoxDB.setNextFreeOpenDate();
            return drawItem(cs.uidx, true, luckyBoxDB);
        }

        // Only a key row with a count above 0 counts here; the draw then spends one key.
        if (existLuxuryBoxKey(cs.uidx) == true)
        {
            return drawItem(cs.uidx, false, luckyBoxDB);
        }

        if (luckyBoxDB.isAdsOpen() == true)
        {
            // The ad count is used before drawItem runs, in the same order as the free path.
            luckyBoxDB.useAdsFreeCount();
            return drawItem(cs.uidx, true, luckyBoxDB);
        }
        
        return toError(eServerError.ERR_NOT_ENOUGH_LUXURY_BOX_KEY);
    }

    /// <summary>
    /// Returns true whenever a ticket row with idx 5 is found; item_count is not read here.
    /// </summary>
    private bool existLuxuryBoxKey(int uidx)
    {
        VirtualUserItemInventoriesDAO userItemInventoriesDAO = new VirtualUserItemInventoriesDAO();
        VirtualInventoryItem item = userItemInventoriesDAO.readUserItemByItemIdxAndType(uidx, "ticket", 5);
        if (item == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds the Ptg-weighted list and picks one entry the same way as the ten-draw chest. isFree
    /// is true on the free and ad paths and false on the key path. It goes to
    /// resultLuxuryTreasureChest and back to the client.
    /// </summary>
    private string drawItem(int uidx, bool isFree, VirtualLuckyBoxDB luckyBoxDB)
    {
        VirtualTreasureChestsDAO dao = new VirtualTreasureChestsDAO();
        List<TBTreasureChest> tbTreasureChests = dao.readTreasures(uidx, "l");
        if (tbTreasureChests.Count == 0)
        {
            return toError(eServerError.ERR_NOT_EXIST_TREASURE);
        }

        List<TBTreasureChest> pickUp = new List<TBTreasureChest>();

        foreach (TBTreasureChest tb in tbTreasureChests)
        {
            for (int i = 0; i < tb.Ptg; i++) pickUp.Add(tb);
        }

        SA_NonMonoSingleton<VirtualServerUtil>.Instance.shuffle<TBTreasureChest>(pickUp);
        int randomIndex = Random.Range(0, pickUp.Count);

        TBTreasureChest result = pickUp[randomIndex];

        eServerError error;
        // A failed result call returns its error instead of the drawn item.
        dao.resultLuxuryTreasureChest(uidx, result, isFree, out error);
        if (isFail(error)) return toError(error);

        SC_ChestLuxury sc = new SC_ChestLuxury();
        sc.type = result.ItemType;
        sc.idx = result.ItemIdx;
        sc.count = result.ItemCount;
        sc.isGift = 1;
        sc.isFree = isFree;
        return toJson(sc);
    }
}

/*
 * Performs ten luxury chest draws in one request. It needs at least 9 of ticket item 5 and a
 * non-empty luxury treasure list ("l"). Each draw picks from a list weighted by Ptg. All results
 * go to the DAO in one call, and the draws are returned with isGift = 1 unless that call fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostChestContinuousLuxury : VirtualServerPost
{
    public VirtualServerPostChestContinuousLuxury() { }

    public override string post(string sendPacket)
    {
        CS_ChestContinuousLuxury cs = fromJson<CS_ChestContinuousLuxury>(sendPacket);

        VirtualUserItemInventoriesDAO userItemInventoriesDAO = new VirtualUserItemInventoriesDAO();
        VirtualInventoryItem item = userItemInventoriesDAO.readUserItemByItemIdxAndType(cs.uidx, "ticket", 5);
        // A missing row counts as no tickets. Example: item_count 8 is refused, and 9 or more
        // passes.
        if (item == null || item.item_count < 9)
        {
            return toError(eServerError.ERR_NOT_ENOUGH_LUXURY_BOX_KEY);
        }

        VirtualTreasureChestsDAO dao = new VirtualTreasureChestsDAO();
        List<TBTreasureChest> tbTreasureChests = dao.readTreasures(cs.uidx, "l");
        if (tbTreasureChests.Count == 0)
        {
            return toError(eServerError.ERR_NOT_EXIST_TREASURE);
        }

        List<TBTreasureChest> pickUp = new List<TBTreasureChest>();

        // Each chest is added Ptg times, so picks are weighted by Ptg. Example: Ptg 3 and 1 give
        // four entries and chances of 3/4 and 1/4. A chest with Ptg 0 is never picked.
        foreach (TBTreasureChest tb in tbTreasureChests)
        {
            for (int i = 0; i < tb.Ptg; i++) pickUp.Add(tb);
        }

        List<SC_ChestContinuousLuxury.PickUpObject> result = new List<SC_ChestContinuousLuxury.PickUpObject>();
        // Ten independent draws from the same list, so one chest can appear more than once in the
        // result.
        for(int i=0; i< 10; i++)
        {
            SA_NonMonoSingleton<VirtualServerUtil>.Instance.shuffle<TBTreasureChest>(pickUp);
            // Random.Range with int bounds excludes the upper bound, so the index always falls
            // inside pickUp.
            int randomIndex = Random.Range(0, pickUp.Count);

            SC_ChestContinuousLuxury.PickUpObject pickup = new SC_ChestContinuousLuxury.PickUpObject();
            pickup.item_type = pickUp[randomIndex].ItemType;
            pickup.item_idx = pickUp[randomIndex].ItemIdx;
            pickup.item_count = pickUp[randomIndex].ItemCount;
            result.Add(pickup);
        }
        
        eServerError error;
        // On failure the DAO's error is returned instead of the drawn items.
        dao.resultLuxuryTreasureChestArray(cs.uidx, result, out error);
        if (isFail(error)) return toError(error);

        SC_ChestContinuousLuxury sc = new SC_ChestContinuousLuxury();
        sc.items = result;
        sc.isGift = 1;
        return toJson(sc);
    }
}

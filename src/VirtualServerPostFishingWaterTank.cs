/*
 * Moves the user's temporary catch into storage and returns refreshed level, currency and
 * aquarium-space figures. A fish of type "m" becomes an evolution material. Any other fish needs
 * an aquarium with positive scale, goes into a water tank and is checked against the fish book.
 * The temporary catch is deleted only after these steps succeed, so every error return leaves it
 * stored.
 */
using System;

public class VirtualServerPostFishingWaterTank : VirtualServerPost
{
    public VirtualServerPostFishingWaterTank()
    {
    }

    public override string post(String sendPacket)
    {
        CS_FishingWaterTank pkt = fromJson<CS_FishingWaterTank>(sendPacket);
        /***
         * 에러 처리 체크 : ERR_NOT_ENOUGH_AQUARIUM_SPACE
         * **/
        VirtualUserAquariumsDAO uaquariumDao = new VirtualUserAquariumsDAO();
        VirtualLogUserCaughtFishesDAO caughtLogDao = new VirtualLogUserCaughtFishesDAO();

        SC_FishingThrow.Fish catchedFish = caughtLogDao.readTempCaughtFish(pkt.uidx);

        // With no stored catch there is nothing to place, so the request fails with ERR_UNKNOWN.
        if (catchedFish == null)
        {
            return toError(eServerError.ERR_UNKNOWN);
        }

        bool isGift = false;
        
        if (catchedFish.fish_type.Equals("m"))
        {
            VirtualUserEvolutionMaterialsDAO managerDao = new VirtualUserEvolutionMaterialsDAO();
            // This branch sets isGift and runs neither the space check nor the fish-book check.
            managerDao.upsertEvolutionMaterial(pkt.uidx, catchedFish, out isGift);            
        }
        else
        {
            VirtualUserAquariumDB.EmptyUserAquarium emptyAquarium = uaquariumDao.getEmptyUserAquariumIdx(pkt.uidx);

            // A scale of zero or less means there is no room; this is checked before anything is
            // written.
            if (0 >= emptyAquarium.scale)
            {
                return toError(eServerError.ERR_USER_AQUARIUM_NOT_ENOUGH_SPACE);
            }

            eServerError err;
            VirtualUserWaterTanksDAO userWaterTankDao = new VirtualUserWaterTanksDAO();
            userWaterTankDao.putIntoFish(pkt.uidx, catchedFish, emptyAquarium, out isGift, out err);

            // An error from putIntoFish or from the fish-book check returns before the temporary
            // catch is deleted.
            if (isFail(err))
            {
                return toError(err);
            }

            VirtualFishBooksDAO fishBookDao = new VirtualFishBooksDAO();
            fishBookDao.checkCompleteFishBook(pkt.uidx, catchedFish, out err);

            if (isFail(err))
            {
                return toError(err);
            }
        }

        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();
        VirtualUserGameDB userGameDb = userGmDao.readUserGame(pkt.uidx);

        // Read again after the fish is stored, so aquarium_space shows the room left.
        VirtualUserAquariumDB.EmptyUserAquarium emptyAquariumX = uaquariumDao.getEmptyUserAquariumIdx(pkt.uidx);

        caughtLogDao.deleteTempCaughtFish(pkt.uidx);

        SC_FishingWaterTank res = new SC_FishingWaterTank();

        res.exp = userGameDb.exp;
        res.level = userGameDb.level;
        res.max_exp = userGameDb.max_exp;
        res.hook = userGameDb.hook;
        res.cash = userGameDb.cash;
        res.gold = userGameDb.gold;
        res.vip_level = userGameDb.vip_level;
        res.vip_exp = userGameDb.vip_exp;
        res.vip_max_exp = userGameDb.vip_max_exp;
        res.auto_count = userGameDb.auto_count;
        res.retry_count = userGameDb.retry_count;
        res.aquarium_space = emptyAquariumX.scale;
        res.isGift = isGift==true ? 1 : 0;

        return toJson(res);
    }
}

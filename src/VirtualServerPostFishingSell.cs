/*
 * Sells the user's latest catch, held in the temporary caught-fish slot. A missing catch returns
 * ERR_USER_NOT_CAUGHT_FISH_YET, and a fish of type "m" cannot be sold. Once the sale and the fish
 * book check both succeed, the temporary catch is deleted and the user's refreshed level,
 * currency, VIP and count fields are returned, with isGift sent as 0 or 1.
 */
using System;

//VirtualServerPostFishingSell
public class VirtualServerPostFishingSell : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishingSell cs = fromJson<CS_FishingSell>(sendPacket);
        eServerError errorCode = eServerError.ERR_NONE;

        VirtualLogUserCaughtFishesDAO virtualLogUserCaughtFishesDAO = new VirtualLogUserCaughtFishesDAO();
        // Reads the catch stored by saveTempCaughtFish on the same DAO type, which the
        // auto-fishing handler calls after a cast.
        SC_FishingThrow.Fish getFish = virtualLogUserCaughtFishesDAO.readTempCaughtFish(cs.uidx);

        if (getFish == null)
        {
            return toJson(new SC_Base() { code = (int)eServerError.ERR_USER_NOT_CAUGHT_FISH_YET });
        }

        if(getFish.fish_type.Equals("m"))
        {
            return toError(eServerError.ERR_CAN_NOT_SELL);
        }


        bool isGift;
        VirtualUserFishesDAO virtualUserFishesDAO = new VirtualUserFishesDAO();
        // The ad_reward flag is passed through to the sale; isGift comes back from this call and
        // is only used in the response.
        virtualUserFishesDAO.sellCaughtFish(cs.uidx, getFish, cs.ad_reward, out isGift, out errorCode);

        if (isFail(errorCode))
        {
            return toError(errorCode);
        }
        
        // 최초 낚은 거면 도감에 시간 저장
        
        VirtualFishBooksDAO virtualFishBooksDAO = new VirtualFishBooksDAO();
        virtualFishBooksDAO.checkCompleteFishBook(cs.uidx, getFish, out errorCode);
        
        if (isFail(errorCode))
        {
            return toError(errorCode);
        }
        
        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB userGame = virtualUserGameDAO.readUserGame(cs.uidx);
        
        // Deletion happens only after both DAO calls succeed, so a failed sale or fish book check
        // leaves the catch stored.
        virtualLogUserCaughtFishesDAO.deleteTempCaughtFish(cs.uidx);
        
        SC_FishingSell sc = new SC_FishingSell();
        sc.exp = userGame.exp;
        sc.level = userGame.level;
        sc.max_exp = userGame.max_exp;
        sc.hook = userGame.hook;
        sc.cash = userGame.cash;
        sc.gold = userGame.gold;
        sc.vip_level = userGame.vip_level;
        sc.vip_exp = userGame.vip_exp;
        sc.vip_max_exp = userGame.vip_max_exp;
        sc.auto_count = userGame.auto_count;
        sc.retry_count = userGame.retry_count;
        sc.isGift = isGift ? 1 : 0;

        return toJson(sc);
    }
}

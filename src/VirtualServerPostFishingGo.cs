/*
 * Answers the request to start fishing with the map state and alert counts the client needs. The
 * user's level decides which map may be entered, and if that lookup gives 0 the request fails.
 * Otherwise the last entered map is returned, using map 1 when none is recorded. The gift count
 * and fish book alerts are added, and the message count is always 0.
 */
using System.Collections.Generic;

//VirtualServerPostFishingGo
public class VirtualServerPostFishingGo : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishingGo cs = fromJson<CS_FishingGo>(sendPacket);

        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);

        VirtualUserMapsDAO virtualUserMapsDAO = new VirtualUserMapsDAO();
        int canEnterMapIdx = virtualUserMapsDAO.readCanEnterMapByLevel(cs.uidx, virtualUserGameDB.level);

        if(canEnterMapIdx == 0)
        {
            return toJson(new SC_Base() { code = (int)eServerError.ERR_USER_MAP_LEVEL_NOT_ENOUGH });
        }

        int enteredMapIdx = virtualUserMapsDAO.readUserEnteredMap(cs.uidx);

        if(enteredMapIdx == 0)
        {
            enteredMapIdx = 1;
        }

        VirtualUserGiftBoxesDAO virtualUserGiftBoxesDAO = new VirtualUserGiftBoxesDAO();
        int gift_count = virtualUserGiftBoxesDAO.readUserGiftsCount(cs.uidx);

        VirtualFishBooksDAO virtualFishBooksDAO = new VirtualFishBooksDAO();
        List<int> fishBook = virtualFishBooksDAO.readFishBookNewAlert(cs.uidx);

        SC_FishingGo sc = new SC_FishingGo();
        sc.canEnterMapIdx = canEnterMapIdx; 
        sc.enteredMapIdx = enteredMapIdx;
        sc.gift_count = gift_count;
        sc.message_count = 0;
        sc.fishBook = fishBook;
        
        return toJson(sc);
    }
}

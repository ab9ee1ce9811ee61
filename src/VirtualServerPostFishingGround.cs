//VirtualServerPostFishingGround
public class VirtualServerPostFishingGround : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishingGround cs = fromJson<CS_FishingGround>(sendPacket);

        VirtualUserMapsDAO virtualUserMapsDAO = new VirtualUserMapsDAO();
        // Entry is refused before anything is read or written, so a rejected map leaves the
        // entered map unchanged.
        if (virtualUserMapsDAO.checkUserCanEnterMap(cs.uidx, cs.map_idx) == false)
        {
            return toJson(new SC_Base() { code = (int)eServerError.ERR_USER_CAN_NOT_ENTER_MAP });
        }

        VirtualLogUserCaughtFishesDAO virtualLogUserCaughtFishesDAO = new VirtualLogUserCaughtFishesDAO();
        int caught_fish = virtualLogUserCaughtFishesDAO.readCaughtFishSpeciesCountByMap(cs.uidx, cs.map_idx);

        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);

        // The request's map_idx is recorded only after the check above passed and the species
        // count and game record were read; the response carries that count and the user's auto and
        // retry counts.
        virtualUserMapsDAO.createUserEnteredMap(cs.uidx, cs.map_idx);

        SC_FishingGround sc = new SC_FishingGround();

        sc.caught_fish = caught_fish;
        sc.auto_count = virtualUserGameDB.auto_count;
        sc.retry_count = virtualUserGameDB.retry_count;
        
        return toJson(sc);
    }
}

/*
 * Decides which maps a user may enter and records the entered one. Entry checks compare the game
 * record's level with the map table's LimitLevel, and the chosen map index is stored on that same
 * game record.
 */
using UnityEngine;

public class VirtualUserMapsDAO {
//Get User Can Enter Maps
    public int readCanEnterMapByLevel(int uidx, int level) {
        int mapIndex = SingletonMonoBehaviour<TableManager>.Instance.firstCanEnterMapOrderByDesc(level);

        return mapIndex;
    }

//Check User Can Enter Map
    public bool checkUserCanEnterMap(int uidx, int mapIdx) {
        VirtualUserGameDB userGameDAO = VirtualUserGameDB.get();
        TBMap mapInfo = SingletonMonoBehaviour<TableManager>.Instance.GetMap(mapIdx);

        // Reaching the limit exactly is enough: level 10 against LimitLevel 10 returns true.
        if (userGameDAO.level >= mapInfo.LimitLevel) {
            return true;
        }
        return false;
    }

//Virtual User Entered Maps. 
    public void createUserEnteredMap(int uidx, int mapIdx) {
        VirtualUserGameDB dbGame = VirtualUserGameDB.get();
        dbGame.entered_map_idx = mapIdx;
        VirtualDB.update(dbGame);
    }

    public int readUserEnteredMap(int uidx) {
        VirtualUserGameDB dbGame = VirtualUserGameDB.get();
        return dbGame.entered_map_idx;
    }
}

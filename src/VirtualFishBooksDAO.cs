/*
 * Keeps the list of maps with a pending fish book alert in VirtualFishBookDB.newMapIdx.
 * checkCompleteFishBook adds a map when a caught fish's book is fully collected at a better grade
 * than its recorded reward. readFishBookNewAlert reads that list, and removeNewAlert clears it and
 * saves the change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class VirtualFishBooksDAO
{
    public List<int> readFishBookNewAlert(int uidx)
    {
        VirtualFishBookDB db = VirtualFishBookDB.get();
        
        // Returns the list held by the DB object itself, so any change the caller makes lands on
        // that object.
        return db.newMapIdx;
    }

    public void removeNewAlert(int uidx)
    {
        VirtualFishBookDB db = VirtualFishBookDB.get();
        db.newMapIdx.Clear();

        VirtualDB.update(db);
    }
   

    public TBFishBook readFishBookByIdx(
        int uidx, 
		long fishBookIdx, 
		out eServerError error)
    {

        
		error = eServerError.ERR_NONE;
        TBFishBook tbFishBook = TableManager.Instance.GetFishBook(fishBookIdx);

		if (tbFishBook == null)
		{
			error = eServerError.ERR_NOT_EXIST_FISH_DOCUMENT;
			return null;
		}

		return tbFishBook;

    }

	public void checkCompleteFishBook(int uidx, SC_FishingThrow.Fish fish, out eServerError error)
	{
		error = eServerError.ERR_NONE;

		TBFishBook tbFishBook = TableManager.Instance.GetFishBook(fish.map_idx, fish.fish_idx);
		// A fish with no book entry for this map ends the check with no error.
		if (tbFishBook == null)
		{
			return;
		}

        List<long> requirementFishIdxs = new List<long>();
        foreach (long fishIdx in tbFishBook.FishIdxs)
        {
            // Only positive fish indices count as requirements.
            if (fishIdx > 0)
            {
                requirementFishIdxs.Add(fishIdx);
            }
        }


        VirtualLogUserCaughtFishesDAO virtualLogUserCaughtFishesDAO = new VirtualLogUserCaughtFishesDAO();
		List< VirtualLogUserCaughtFishDB.Fish.Info> fishinfoes = virtualLogUserCaughtFishesDAO.getFishInfos(fish.map_idx, requirementFishIdxs);

		if (fishinfoes == null)
		{
			error = eServerError.ERR_DB_QUERY;
			return;
		}

        //물고기 검사 
        long totalGrade = 0;
        // The book counts as complete only when every required fish has an info entry; totalGrade
        // then becomes the lowest grade among them, and otherwise it stays 0. Example: grades 3, 1
        // and 2 give 1.
        if (requirementFishIdxs.Count == fishinfoes.Count)
        {
            totalGrade = 99999;
            for (int i = 0; i < fishinfoes.Count; i++)
            {
                if (fishinfoes[i].grade < totalGrade)
                {
                    totalGrade = fishinfoes[i].grade;
                }
            }
        }
        
        
		VirtualLogUserFishBookRewardDB rewardDb = VirtualLogUserFishBookRewardDB.get();
		var reward = rewardDb.fishBookRewards.Where(r => r.fish_book_idx == tbFishBook.Idx).FirstOrDefault();
        long clearGrade = 0;
        
        if (reward != null)
        {
            clearGrade = reward.grade;
        }


		// Example: a complete book at lowest grade 2 with a recorded reward grade of 1 adds the
		// map once; an existing entry is not added again.
		if (totalGrade != 0 && totalGrade > clearGrade)
		{
			//디비에 등록
			VirtualFishBookDB db = VirtualFishBookDB.get();
			if(db.newMapIdx.Exists(x => x == fish.map_idx) == false)
			{
				db.newMapIdx.Add(fish.map_idx);
			}

			VirtualDB.update(db);
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

#if USE_VIRTUAL_SERVER
public class VirtualLogUserCaughtFishesDAO {

public VirtualLogUserCaughtFishesDAO() {}

public int readCaughtFishSpeciesCountByMap(int uidx, int mapIdx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	VirtualLogUserCaughtFishDB.Fish targetFish = logUserCaughtFishDB.fishes.Where(fish => fish.map_idx == mapIdx).FirstOrDefault();

	if (targetFish == null)
	{
		return 0;
	}

	List<long> fishInfoList = targetFish.infos.Where(fishInfo => fishInfo.fish_idx < 10000L).Select(fishInfo => fishInfo.fish_idx).ToList();
	if (fishInfoList.Count == 0)
	{
		return 0;
	}

	IEnumerable<long> fishIdxAllDuplicated = fishInfoList.Distinct<long>();
	return fishIdxAllDuplicated.Count<long>();
}

public List<VirtualLogUserCaughtFishDB.Fish.Info> readCaughtFishesByMap(int uidx, int mapIdx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	VirtualLogUserCaughtFishDB.Fish targetFish = logUserCaughtFishDB.fishes.Where(fish => fish.map_idx == mapIdx).FirstOrDefault();

	if (targetFish == null)
	{
		return new List<VirtualLogUserCaughtFishDB.Fish.Info>();
	}

	var fishInfoList = targetFish.infos.Where(fishInfo => fishInfo.fish_idx < 10000L).OrderBy(fishInfo => fishInfo.fish_idx).ThenByDescending(fishInfo => fishInfo.grade).ToList();
	return fishInfoList;
}

public List<SC_FishBook.FishCount> readCaughtFishSpeciesCountPerMapGroup(int uidx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	List<SC_FishBook.FishCount> fishCountByMap = new List<SC_FishBook.FishCount>();
	foreach (VirtualLogUserCaughtFishDB.Fish fish in logUserCaughtFishDB.fishes)
	{
		var fish_book_count = new SC_FishBook.FishCount();

		fish_book_count.map_idx = fish.map_idx;
		List<long> fishInfoList = fish.infos.Where(fishInfo => fishInfo.fish_idx < 10000L).Select(fishInfo => fishInfo.fish_idx).ToList();
		if (fishInfoList.Count != 0)
		{
			IEnumerable<long> fishInfoAllDuplicated = fishInfoList.Distinct<long>();
			fish_book_count.fish_count = fishInfoAllDuplicated.Count<long>();
		}
		else
			fish_book_count.fish_count = 0;
		fishCountByMap.Add(fish_book_count);
	}
	return fishCountByMap;
}

public VirtualLogUserCaughtFishDB.Fish.Info readMaxSizeFishLogByFishIdx(int uidx, long fishIdx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	List<VirtualLogUserCaughtFishDB.Fish.Info> logs = new List<VirtualLogUserCaughtFishDB.Fish.Info>();

	foreach (var fish in logUserCaughtFishDB.fishes)
	{
		foreach (var info in fish.infos)
		{
			if (info.fish_idx == fishIdx)
				logs.Add(info);
		}
	}

	if(logs.Count == 0)
	{
		return null;
	}

	logs.Sort((info1, info2) => {
		if (info1.size < info2.size)
			return 1;
		else if(info1.size > info2.size)
			return -1;
		return 0;
	});
	return logs[0];
}

public void checkInvalidCaughtFishDB()
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	for (int i = logUserCaughtFishDB.fishes.Count - 1; 0 <= i; i--)
	{
		if (logUserCaughtFishDB.fishes[i].map_idx == 0)
		{
			logUserCaughtFishDB.fishes.RemoveAt(i);
		}
	}
}

public void addFish(int uidx, SC_FishingThrow.Fish fish)
{
	if (fish == null || fish.map_idx == 0)
	{
		return;
	}

	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	VirtualLogUserCaughtFishDB.Fish targetFish = logUserCaughtFishDB.fishes.Where(f => f.map_idx == fish.map_idx).FirstOrDefault();
	if (targetFish == null)
	{
		targetFish = new VirtualLogUserCaughtFishDB.Fish();
		targetFish.map_idx = fish.map_idx;
		logUserCaughtFishDB.fishes.Add(targetFish);
	}

	VirtualLogUserCaughtFishDB.Fish.Info targetFishInfo = targetFish.infos.Where(info => info.fish_idx == fish.fish_idx).FirstOrDefault();
	if (targetFishInfo != null)
	{
		if (targetFishInfo.size <= fish.size)
		{
			targetFishInfo.grade = (int)fish.grade;
			targetFishInfo.fish_grade_idx = fish.fish_grade_idx;
			targetFishInfo.size = (int)fish.size;
		}
		targetFishInfo.caught_count++;
	}
	else {
		targetFishInfo = new VirtualLogUserCaughtFishDB.Fish.Info();
		targetFishInfo.user_idx = uidx;
		targetFishInfo.fish_idx = fish.fish_idx;
		targetFishInfo.grade = (int)fish.grade;
		targetFishInfo.fish_grade_idx = fish.fish_grade_idx;
		targetFishInfo.size = (int)fish.size;
		targetFishInfo.caught_count = 1;
		targetFishInfo.map_idx = fish.map_idx;
		targetFish.infos.Add(targetFishInfo);
	}

	VirtualDB.update<VirtualLogUserCaughtFishDB>(logUserCaughtFishDB);
}

public List<VirtualLogUserCaughtFishDB.Fish.Info> getFishInfos(int mapIdx, List<long> fishIdx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	VirtualLogUserCaughtFishDB.Fish targetFish = logUserCaughtFishDB.fishes.Where(fish => fish.map_idx == mapIdx).FirstOrDefault();

	if (targetFish == null)
	{
		return null;
	}

	var FishList = targetFish.infos.Where(info => fishIdx.Exists(x => { return x == info.fish_idx; })).ToList();
	return FishList;
}

public void saveTempCaughtFish(int uidx, SC_FishingThrow.Fish fish)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	logUserCaughtFishDB.saveTempCaughtFish(fish);
	VirtualDB.update<VirtualLogUserCaughtFishDB>(logUserCaughtFishDB);
}

public SC_FishingThrow.Fish readTempCaughtFish(int uidx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	return logUserCaughtFishDB.readTempCaughtFish();
}

public void deleteTempCaughtFish(int uidx)
{
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();
	logUserCaughtFishDB.deleteTempCaughtFish(uidx);
	VirtualDB.update<VirtualLogUserCaughtFishDB>(logUserCaughtFishDB);
}

public void checkCaughtFishByIdxArrayAndGrade(int uidx, long mapIdx, List<long> fishIdxArray, int grade, out eServerError error)
{
	error = eServerError.ERR_NONE;
	VirtualLogUserCaughtFishDB logUserCaughtFishDB = VirtualLogUserCaughtFishDB.get();

	VirtualLogUserCaughtFishDB.Fish targetFish = logUserCaughtFishDB.fishes.Where(fish => fish.map_idx == mapIdx).FirstOrDefault();

	if (targetFish == null)
	{
		error = eServerError.ERR_CAN_NOT_REWARD;
		return;
	}

	List<long> fishInfoList = targetFish.infos.Where(info => fishIdxArray.Exists(x => { return x == info.fish_idx; }) && !(info.grade < grade)).Select(info => info.fish_idx).ToList();

	if (fishIdxArray.Count != fishInfoList.Count)
	{
		error = eServerError.ERR_CAN_NOT_REWARD;
		return;
	}
}

}
#endif

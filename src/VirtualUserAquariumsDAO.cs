/*
 * Reads and changes the player's aquariums in the virtual aquarium store: it sums free space,
 * lists and finds tanks, and buys or enlarges a tank. Buying and enlarging also charge cash or
 * gold in the game record. Each of those two actions saves the aquarium store and the game record
 * in two separate updates.
 */
using System.Collections.Generic;
using System.Linq;

public class VirtualUserAquariumsDAO
{
	public VirtualUserAquariumDB.EmptyUserAquarium getEmptyUserAquariumIdx(int uidx)
	{
		var userAquariums = VirtualUserAquariumDB.get();
		var emptyAquariums = userAquariums.aquariums.Where(aquarium => aquarium.scale > aquarium.cur_scale).ToList();
		
		var result = new VirtualUserAquariumDB.EmptyUserAquarium();
		foreach (var emptyAquarium in emptyAquariums)
		{
			// Example: tanks at scale/cur_scale 10/4, 5/5 and 8/6 keep only the first and the
			// last, so scale becomes 6 + 2 = 8 and idx comes from the 10/4 tank.
			int emptyVolume = emptyAquarium.scale - emptyAquarium.cur_scale;
			result.scale += emptyVolume;
		}

		// result.idx is the first tank with room, in stored order, or 0 when no tank has room.
		if (0 < emptyAquariums.Count && 0 < result.scale)
		{
			result.idx = emptyAquariums[0].idx;
		}
		else
		{
			result.idx = 0;
		}
		
		return result;
	}

	public List<VirtualUserAquariumDB.Aquarium> readUserAquariums(int uidx)
	{
		var userTanks = VirtualUserAquariumDB.get();
		return userTanks.aquariums;
	}

	public bool checkBoughtAquarium(int uidx, int aquariumIdx)
	{
		var userTanks = VirtualUserAquariumDB.get();
		var boughtTankIdx = userTanks.aquariums.Where(a => a.aquarium_idx == aquariumIdx).Select(a => a.idx).FirstOrDefault();

		// An idx of 0 counts as not bought, because FirstOrDefault yields 0 both when no tank
		// matches and when the matching tank's idx is 0.
		return (0 == boughtTankIdx) ? false : true; 
	}

	public void buyUserAquarium(int uidx, TBAquarium aquarium)
	{
		// insert user fish tank
		var insertAquarium = VirtualUserAquariumDB.createAquarium(aquarium.Idx);
		// The new tank is added and saved before the price is charged.
		insertAquarium.user_idx = uidx;
		var userAquariums = VirtualUserAquariumDB.get();
		userAquariums.aquariums.Add(insertAquarium);
		VirtualDB.update<VirtualUserAquariumDB>(userAquariums);
		
		// update cash,gold
		var userGame = VirtualUserGameDB.get();
		// PriceType "c" debits cash, with Price cast to int; any other value debits gold.
		if (aquarium.PriceType.Equals("c"))
		{
			userGame.cash = userGame.cash - (int)aquarium.Price;
		}
		else
		{
			userGame.gold = userGame.gold - aquarium.Price;
		}
		VirtualDB.update<VirtualUserGameDB>(userGame);
	}

	public VirtualUserAquariumDB.Aquarium readUserAquariumByIdx(int uidx, long userAquariumIdx)
	{
		var userTank = VirtualUserAquariumDB.get();
		var targetUserTank = userTank.aquariums.Where(a => a.idx == userAquariumIdx).FirstOrDefault();

		if (null == targetUserTank)
		{
			return null;
		}
		
		return targetUserTank;
	}
	
	public void extendAquariumScale(int uidx, int userAquariumIdx, TBAquarium aquarium)
	{
		var userTank = VirtualUserAquariumDB.get();
		var targetUserTank = userTank.aquariums.Where(a => a.idx == userAquariumIdx).FirstOrDefault();

		if (null == targetUserTank)
		{
			// A missing tank returns silently, with no charge and no error value.
			return;
		}
		// Each extension adds a fixed 5 to scale; only the price comes from the aquarium row.
		targetUserTank.scale += 5;
		VirtualDB.update<VirtualUserAquariumDB>(userTank);
		
		// update cash,gold
		var userGame = VirtualUserGameDB.get();
		// AddPriceType "c" debits cash, with AddPrice cast to int; any other value debits gold.
		if (aquarium.AddPriceType.Equals("c"))
		{
			userGame.cash = userGame.cash - (int)aquarium.AddPrice;
		}
		else
		{
			userGame.gold = userGame.gold - aquarium.AddPrice;
		}
		VirtualDB.update<VirtualUserGameDB>(userGame);
	}
}

/*
 * Holds this week's fish list, a status for each fish and the tick of the next reset.
 * checkResetTick rebuilds the list from the table with every fish unaccomplished, then saves,
 * whenever no reset time is set yet or the reset time has passed. setStatus and getStatus read or
 * change one fish's status without saving.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualWeeklyFishesDB : VirtualDB
{
	[System.Serializable]
	public class WeeklyFishes
	{
		public long fish_idx;
		public int status;
	}
	
	public List<WeeklyFishes> weeklyFishes;
	public long nextResetTick;
	
	public override string dbKey { get { return "WeeklyFishesDB"; }}
	
	public static VirtualWeeklyFishesDB create( int uidx )
	{
		VirtualWeeklyFishesDB db = new VirtualWeeklyFishesDB();
		db.weeklyFishes = new List<WeeklyFishes>(); 
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualWeeklyFishesDB get()
	{
		return VirtualDB.get<VirtualWeeklyFishesDB>("WeeklyFishesDB");
	}
	
	
	
	public void checkResetTick()
	{
		DateTime now = DateTime.Now;
		// A nextResetTick of 0 marks a new record, so the first check always fills the list.
		if ( nextResetTick == 0 || now.Ticks > nextResetTick )
		{
			setNextResetTick();
			setWeeklyFishes();
			VirtualDB.update( this );
		}
	}
	
	// 다음 Tick에 정해진 시간(월요일 00시) 이 되면 Tick을 초기화한다.
	private void setNextResetTick()
	{
		DateTime now = DateTime.Now;
		DayOfWeek day = now.DayOfWeek;
		int diff = 0;
		// DayOfWeek counts Sunday as 0, so Sunday gives diff 1 and every other day gives 8 minus
		// the day. Wednesday (3) gives 5, landing on the following Monday, and Monday itself gives
		// 7, a week ahead.
		if ( DayOfWeek.Sunday == day )
		{
			diff = 1 - (int)day;
		}
		else
		{
			diff = 6 - (int)day + 2;
		}
		
		DateTime newDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0); // 시간만 00:00:00으로 초기화
		
		DateTime next = newDate.AddDays(diff);
		nextResetTick = next.Ticks;
	}
	
	private void setWeeklyFishes()
	{
		weeklyFishes.Clear();
		List<long> fishesIdxes = TableManager.Instance.getWeeklyFishes();
		foreach( long fishIdx in fishesIdxes )
		{
			WeeklyFishes fish = new WeeklyFishes();
			fish.fish_idx = fishIdx;
			fish.status = (int)Global.eWeeklyFishesStatus.unaccomplished;
			weeklyFishes.Add( fish );
		}
	}
	
	public bool setStatus( long fishIdx, Global.eWeeklyFishesStatus status )
	{
		WeeklyFishes model = weeklyFishes.Where( w=>w.fish_idx==fishIdx ).FirstOrDefault();
		if ( model == null )
		{
			return false;
		}
		
		model.status = (int)status;
		return true;
	}
	
	public Global.eWeeklyFishesStatus getStatus( long fishIdx )
	{
		WeeklyFishes model = weeklyFishes.Where( w=>w.fish_idx==fishIdx ).FirstOrDefault();
		
		// A fish not in the list reads as unaccomplished rather than failing.
		if ( model == null )
		{
			return Global.eWeeklyFishesStatus.unaccomplished;
		}
		
		return (Global.eWeeklyFishesStatus)model.status;
	}
}

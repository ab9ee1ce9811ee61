/*
 * Keeps one saved record per table package, holding its purchase, active and cooldown state.
 * checkLogin first adds records for any table packages it lacks, then advances the login counters
 * of packages whose cooldown has run out. checkLobby turns packages on or off by the player's
 * level and starts a cooldown when a package turns on. Both checks skip purchased packages.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualPackageDB : VirtualDB
{
	[System.Serializable]
	public class Package
	{
		public bool isPurchase;
		public bool isActive;
		public long idx;
		public long endCoolTimeTick;
		public int  curReactiveLoginCount;
	}
	
	public List<Package>	packages	= new List<Package>();
	
	public override string dbKey { get { return "PackageDB"; }}
	
	public static VirtualPackageDB create(int uidx)
	{
		var db = new VirtualPackageDB();
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualPackageDB get()
	{
		return VirtualDB.get<VirtualPackageDB>("PackageDB");
	}
	
	public void checkLogin()
	{
		checkExist();
		checkReactiveLoginCount();
	}
		
	void checkExist()
	{
		Dictionary<long, TBPackage>.Enumerator itr = TableManager.Instance.getPackageEnumerator();
		while ( itr.MoveNext() )
		{
			TBPackage tb = itr.Current.Value;
			var p = getPackage( tb.packageIdx );
			if ( p == null )
			{
				p = new Package();
				p.idx = tb.packageIdx;
				packages.Add( p );
				VirtualDB.update( this );
			}
		}
	}	
	
	void checkReactiveLoginCount()
	{
		foreach ( Package pack in packages )
		{
			if ( pack.isPurchase ) continue;
			
			TBPackage tb = TableManager.Instance.getPackage( (int)pack.idx );
			if ( tb == null ) continue;
			
			if ( 0 < tb.coolTime )
			{
				DateTime now = DateTime.Now;
				DateTime endCoolTime = new DateTime( pack.endCoolTimeTick );
				// A tick of 0 is DateTime's minimum, so a fresh record counts as already past its
				// cooldown.
				if ( endCoolTime <= now )
				{
					// 아직 받을 수 있는 횟수가 남았으면
					if ( 0 < tb.reactiveCount )
					{
						// With reactiveCount 3, logins after the cooldown has expired raise the
						// count to 1, then 2, then 3. At 3 it resets to 0 and a new cooldown of
						// coolTime seconds starts, so the count only advances between cooldowns.
						++pack.curReactiveLoginCount;
						// 받을 수 있는 갯수 초과하면
						if ( tb.reactiveCount <= pack.curReactiveLoginCount )
						{
							pack.curReactiveLoginCount	= 0;
							pack.endCoolTimeTick = now.AddSeconds( tb.coolTime ).Ticks;
						}
					}
					else
					{					
						pack.endCoolTimeTick = now.AddSeconds( tb.coolTime ).Ticks;
					}				
					VirtualDB.update( this );
				}
			}
		}
	}
	
	public void checkLobby(int uidx)
	{
		VirtualUserGameDAO gameDao = new VirtualUserGameDAO();
		VirtualUserGameDB game = gameDao.readUserGame(uidx);
		int playerLevel = game.level;
		
		
		foreach ( Package pack in packages )
		{
			if ( pack.isPurchase ) continue;
			
			TBPackage tb = TableManager.Instance.getPackage( (int)pack.idx );
			if ( tb == null )
				continue;
		
			
			if ( tb.isActive( playerLevel ) )
			{
				// The cooldown starts only when a package goes from inactive to active, so
				// repeated lobby visits at a qualifying level don't push it back.
				if ( !pack.isActive ) 
				{
					pack.isActive	= true;
					if ( 0 < tb.coolTime )
					{
						DateTime endCoolTime = DateTime.Now.AddSeconds( tb.coolTime );
						pack.endCoolTimeTick = endCoolTime.Ticks;
					}
				}
			}
			else
			{
				pack.isActive	= false;
			}
		}
		
		VirtualDB.update( this );
	}
	
	Package getPackage( long packageIdx )
	{
		Package package = packages.Where( p=>p.idx==packageIdx ).FirstOrDefault();
		return package;
	}
	
	/// <summary>
	/// Adds a record when the index is unknown. The change stays in memory, because nothing here
	/// calls VirtualDB.update.
	/// </summary>
	public void setPurchase( long packageIdx )
	{
		Package package = getPackage( packageIdx );
		
		if ( package == null ) 
		{
			package = new Package();
			package.idx	= packageIdx;
			packages.Add( package );
		}
		
		package.isPurchase	= true;
		
	}
}

/*
 * Defines the shared inventory item record and a stacking item inventory under the key
 * UserItemInventoryDB. create seeds the inventory with the table's default items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class VirtualInventoryItem
{
	/// <summary>
	/// This is a unique per-record index from the manager, unlike item_idx, which is the table item
	/// index.
	/// </summary>
	public long idx;
	public int user_idx;
	public string item_type;
	public long item_idx;
	public int item_count;
	public long max_count;
	public string equipped;
	public string deleted;
}

[System.Serializable]
public class VirtualUserItemInventoryDB: VirtualDB
{
	public List<VirtualInventoryItem> items;
	
	public override string dbKey { get { return "UserItemInventoryDB"; }}
	
	public static VirtualUserItemInventoryDB create( int uidx )
	{
		VirtualUserItemInventoryDB db = new VirtualUserItemInventoryDB();
		db.items = new List<VirtualInventoryItem>();
		
		List<TBDefaultItem> tbs	= TableManager.Instance.getDefaultInventoryItems();
		foreach ( TBDefaultItem tb in tbs )
		{
			db.addItem( tb.ItemType, tb.ItemIdx, tb.ItemCount, tb.Equipped );
		}
		
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserItemInventoryDB get()
	{
		return VirtualDB.get<VirtualUserItemInventoryDB>("UserItemInventoryDB");
	}
	
	// return 추가된 아이템의 유니크 idx
	public long addItem( string itemType, long itemIdx, int itemCount, string equipped )
	{
		// Items stack on the pair of item_type and item_idx. Adding 2 to a held pair with count 5
		// makes it 7 and returns the existing idx. A new pair gets a fresh manager idx and starts
		// undeleted. Both paths save through VirtualDB.update.
		VirtualInventoryItem item = items.Where( i=>i.item_type.Equals(itemType) && i.item_idx==itemIdx ).FirstOrDefault();
		
		
		if ( item == null )
		{
			item				= new VirtualInventoryItem();
			item.idx			=  VirtualDBManager.Instance.makeItemIdx();
			item.item_type		= itemType;
			item.item_idx		= itemIdx;
			item.item_count		= itemCount;
			item.equipped		= equipped;
			item.deleted		= "n";
			
			items.Add( item );
			VirtualDB.update( this );
			return item.idx;
		}
		else
		{
			item.item_count += itemCount;
			
			VirtualDB.update( this );
			return item.idx;
		}
	}
	
}

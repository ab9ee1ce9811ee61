/*
 * Keeps tools as separate entries that don't stack, under the key UserToolInventoryDB. create
 * turns each default reel or rod entry into an inventory item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualUserToolInventoryDB: VirtualDB
{
	public List<VirtualInventoryItem> items;
	
	public override string dbKey { get { return "UserToolInventoryDB"; }}
	
	public static VirtualUserToolInventoryDB create( int uidx )
	{
		VirtualUserToolInventoryDB db = new VirtualUserToolInventoryDB();
		db.items = new List<VirtualInventoryItem>();
		
		List<TBDefaultItem> tbs	= TableManager.Instance.getDefaultInventoryTools();
		foreach ( TBDefaultItem tb in tbs )
		{
			// The default entry's ItemIdx is a key into the enchant table. The stored item_idx is
			// that row's ReelIdx or RodIdx, and the count is its Durability. Entries of any other
			// type are skipped.
			if ( Global.ItemType.reel.ToString() == tb.ItemType )
			{
				TBReelEnchant reel = TableManager.Instance.GetReelEnchant( (long)tb.ItemIdx );
				db.addItem( Global.ItemType.reel.ToString(), reel.ReelIdx, (int)reel.Durability, tb.Equipped );
			}
			else if ( Global.ItemType.rod.ToString() == tb.ItemType )
			{
				TBRodEnchant rod = TableManager.Instance.GetRodEnchant( (long)tb.ItemIdx );
				db.addItem( Global.ItemType.rod.ToString(), rod.RodIdx, (int)rod.Durability, tb.Equipped );
			}
		}
		
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserToolInventoryDB get()
	{
		return VirtualDB.get<VirtualUserToolInventoryDB>("UserToolInventoryDB");
	}
	
	// return 추가된 아이템의 유니크 idx
	public long addItem( string itemType, long itemIdx, int itemCount, string equipped )
	{
		// Always adds a new entry, so two identical tools stay apart. max_count records the
		// starting count alongside item_count.
		VirtualInventoryItem item	= new VirtualInventoryItem();
		item.idx			=  VirtualDBManager.Instance.makeItemIdx();
		item.item_type		= itemType;
		item.item_idx		= itemIdx;
		item.item_count		= itemCount;
		item.max_count		= itemCount;
		item.equipped		= equipped;
		item.deleted		= "n";
		
		items.Add( item );
		VirtualDB.update( this );
		return item.idx;
	}
}

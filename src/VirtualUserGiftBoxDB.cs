/*
 * Keeps the user's gift box entries under the key UserGiftBoxDB.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualUserGiftBoxDB : VirtualDB
{
	[System.Serializable]
	public class GiftBox
	{
		public long idx;
		public int user_idx;
		public int sender_idx;
		public string title;
		public string item_type;
		public long item_idx;
		public int item_count;
		public string create_date;
		public string expire_date;
		public string deleted;
		public string sender_pf_name;
		public string sender_pf_img;
	}
	
	public List<GiftBox> giftBoxes;
	
	public override string dbKey { get { return "UserGiftBoxDB"; }}
	
	public static VirtualUserGiftBoxDB create( int uidx )
	{
		VirtualUserGiftBoxDB db = new VirtualUserGiftBoxDB();
		db.giftBoxes = new List<GiftBox>();
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserGiftBoxDB get()
	{
		return VirtualDB.get<VirtualUserGiftBoxDB>("UserGiftBoxDB");
	}
	
	/// <summary>
	/// Returns a gift that has only its unique idx from the manager. The rest is left for the
	/// caller to fill, and the gift is not added to giftBoxes here.
	/// </summary>
	public static GiftBox createGiftBox()
	{
		GiftBox giftBox		= new GiftBox();
		giftBox.idx			= VirtualDBManager.Instance.makeGiftIdx();
		return giftBox;
	}
	
	/// <summary>
	/// Appends the gift without checking for duplicates and makes no VirtualDB.update call.
	/// </summary>
	public void insert( GiftBox giftBox )
	{
		giftBoxes.Add( giftBox );
	}
}

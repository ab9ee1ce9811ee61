/*
 * Defines the JSON packet shapes exchanged with the game server. Request classes derive from
 * CS_Base and response classes derive from SC_Base, mostly in matched pairs per endpoint. Each
 * class is [Serializable] with public fields so Unity's JsonUtility can convert it to and from
 * JSON. That makes every field name a JSON key, so renaming a field changes the wire format.
 * Responses with nested data declare their own [Serializable] inner classes, and a few reuse inner
 * types from another packet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Common request header that every request inherits. The handlers in this document look up all
/// user state by uidx, so a request that omits it is looked up with uidx 0.
/// </summary>
[System.Serializable]
public class CS_Base
{
	public int uidx;
	public string lang;
	public string admit_code;
}

[System.Serializable]
public class SC_Base
{
	/// <summary>
	/// Result code for every response. It starts at 1000, and the handlers here only write another
	/// value, such as 1002, 1008, 2024 or 2025, when they reject a request, so an untouched
	/// response reports 1000.
	/// </summary>
	public int code = 1000;
}

[System.Serializable]
public class CS_Login : CS_Base
{
	public string device;
	public string token;
	public string platform;
	public int platform_id;
	public string pf_name;
	public string pf_img;
}

[System.Serializable]
public class SC_Login : SC_Base
{
	public int uidx;
	public int tutorial_step;
	public string pf_name;
	public string pf_img;
	public string admit_code;
	public int remove_ads;
	public int attendance_flag;
}

[System.Serializable]
public class CS_Lobby : CS_Base
{

}
	
[System.Serializable]
public class SC_Lobby : SC_Base
{
	public int max_fish;
	public int gift_count;
	public int message_count;
	public int aquarium_space;
	public int user_item_count;
	public int hook_charge_time;
	public string server_time;
	/// <summary>
	/// Nested objects and lists are created up front so a handler can fill them with Add or field
	/// writes without null checks, and an unfilled response still serializes them instead of
	/// leaving them out.
	/// </summary>
	public Game game =	new Game();
	public List<Equipped> equipped = new List<Equipped>();
	public List<int> boosters = new List<int>();
	public List<int> fishBook = new List<int>();
	public List<Package> packages = new List<Package>();
	public LuckyBox luckybox = new LuckyBox();

	[System.Serializable]
	public class Game
	{
		public int level;
		public long exp;
		public long max_exp;
		public int hook;
		public int max_hook;
		public long gold;
		public int cash;
		public int bag_size;
		public int friend_count;
		public int vip_level;
		public long vip_exp;
		public long vip_max_exp;
		public long auto_count;
		public long max_auto_count;
		public long retry_count;
		public int tutorial_step;
		public int diff_time;
		public int activeFreeGift;
		public int lastWhere;
		public int isLastFishing;

		public string adsNextGoldDate;
		public string adsNextHookDate;
		public string adsNextCashDate;
		public string adsNextRouletteDate;
	}

	/// <summary>
	/// Equipped entry shape. The shop-buy handler also builds these for its own response, merging
	/// item rows and tool rows into one list.
	/// </summary>
	[System.Serializable]
	public class Equipped
	{
		public long idx;
		public string item_type;
		public long item_idx;
		public int item_count;
	}

	/// <summary>
	/// Lobby-only package state. SC_Package.Package has the same simple name but different fields,
	/// so code must qualify which one it means.
	/// </summary>
	[System.Serializable]
	public class Package
	{
        public bool isPurchase;
		public long idx;
		public long endCoolTimeTick;
	}

	[System.Serializable]
	public class LuckyBox
	{
		public int lastFreeAdsCount;
		public long nextFreeOpenDateTick;
		public bool isFreeOpen;
	}
}

[System.Serializable]
public class CS_Attendance : CS_Base
{
}

[System.Serializable]
public class SC_Attendance : SC_Base
{
	public int login_count;
	public int attendance_flag;
	public List<RollBook> roll_book = new List<RollBook>();

	[System.Serializable]
	public class RollBook
	{
		public int login_count;
		public string item_type;
		public int item_idx;
		public int item_count;
	}
}

[System.Serializable]
public class CS_AttendanceReward : CS_Base
{
	public int day;
}

[System.Serializable]
public class SC_AttendanceReward : SC_Base
{
	public long gold;
	public int cash;
	public int hook;
	public int isGift;
}

[System.Serializable]
public class CS_Package : CS_Base
{
}

[System.Serializable]
public class SC_Package : SC_Base
{
	public List<Package> packages = new List<Package>();

	[System.Serializable]
	public class Package
	{
		public int idx;
		public string package_type;
		public int package_idx;
		public int max_buy_count;
		public int diff_time;
	}
}

[System.Serializable]
public class CS_Tutorial : CS_Base
{
	public int step;
}

[System.Serializable]
public class SC_Tutorial : SC_Base
{
}

[System.Serializable]
public class CS_TutorialReward : CS_Base
{
}

[System.Serializable]
public class SC_TutorialReward : SC_Base
{
	public int isGift;
    /// <summary>
    /// Embeds a complete SC_GiftReceiveAll object as a nested field rather than copying its fields
    /// into this packet.
    /// </summary>
    public SC_GiftReceiveAll giftReceive = new SC_GiftReceiveAll();
}

[System.Serializable]
public class CS_Bag : CS_Base
{
}

[System.Serializable]
public class SC_Bag : SC_Base
{
	public int bag_size ;
	public string extend_price;
	public int extend_size;
	public List<Item> items = new List<Item>();

	[System.Serializable]
	public class Item
	{
		public long user_item_idx;
		public string item_type;
		public long item_idx;
		public int item_count;
		public string equipped;
	}
}

[System.Serializable]
public class CS_BagExtend : CS_Base
{
}

[System.Serializable]
public class SC_BagExtend : SC_Base
{
	public int bag_size;
} 

[System.Serializable]
public class CS_FishingGo : CS_Base
{
}

[System.Serializable]
public class SC_FishingGo : SC_Base
{
	public int canEnterMapIdx;
	public int enteredMapIdx;
	public int gift_count;
	public int message_count;
    public List<int> fishBook = new List<int>();
}

[System.Serializable]
public class CS_FishingGround : CS_Base
{
	public int map_idx;
}

[System.Serializable]
public class SC_FishingGround : SC_Base
{
	public int caught_fish;
	public long auto_count;
	public long retry_count;
}

[System.Serializable]
public class CS_FishingSell : CS_Base
{
	public int ad_reward;
}

[System.Serializable]
public class SC_FishingSell : SC_Base
{
	public long exp;
	public int level;
	public long max_exp;
	public int hook;
	public int cash;
	public long gold;
	public int vip_level;
	public long vip_exp;
	public long vip_max_exp;
	public long auto_count;
	public long retry_count;

	public int isGift;
}

/// <summary>
/// Auto requests inherit every throw field (mul, tide, fish_bait, ground_bait, victory) plus the
/// CS_Base header, so any change to CS_FishingThrow changes this packet too.
/// </summary>
[System.Serializable]
public class CS_FishingAuto : CS_FishingThrow
{
}

[System.Serializable]
public class SC_FishingAuto : SC_Base
{
	/// <summary>
	/// Reuses types nested in SC_FishingThrow, so auto and throw results share one shape for
	/// equipped, fish and best.
	/// </summary>
	public SC_FishingThrow.Equipped equipped = new SC_FishingThrow.Equipped();
	public List<int> boosters = new List<int>();
	public SC_FishingThrow.Fish fish = new SC_FishingThrow.Fish();
	public List<SC_FishingThrow.Best> best = new List<SC_FishingThrow.Best>();
}

[System.Serializable]
public class CS_FishingThrow : CS_Base
{
	public int mul;
	public int tide;
	public string fish_bait;
	public string ground_bait;
	public int victory;
}

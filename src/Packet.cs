/*
 * Plain data holders for the outcome of a throw in each play mode: normal fishing, contest, PvP
 * and a test mode. The fishing and contest results carry ranking rows as nested classes with
 * auto-properties. Field defaults set the starting values before a server reply fills them. The
 * PvP holder is the only one not marked Serializable.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;
using Zenderex.Network;

[Serializable]
public class FishingThrowData
{
	public long m_fishIdx = 1;
	public long m_fishGradeIdx = 1;
	public string m_fishType = "n";
	public long m_exp = 0;
	public long m_gold = 0;
	public long m_grade = 1;
	public long m_growTime = 0;
	public long m_size = 0;
	public long m_new = 0;
	public long m_newRecord = 0;
	public long m_best = 0;
	public long m_powerSkill = 0;
	public long m_feverSkill = 0;
	public long m_mapIdx = 1;
	/// <summary>
	/// Ranking rows for the caught fish. The list starts empty, not null, so callers can iterate it
	/// before it is filled.
	/// </summary>
	public List<TourBest> m_tourBest = new List<TourBest>();

	public class TourBest
	{
		public long UserIdx { get; set;}
		public long FishIdx { get; set; }
		public long Grade { get; set; }
		public long FishGradeIdx { get; set; }
		public long Size { get; set; }
		public string Updated { get; set; }
		public string PfName { get; set; }
		public string PfImg { get; set; }
		public long Level { get; set; }
	}
}

[Serializable]
public class ContestThrowData
{
	public long m_fishIdx = 1;
	public long m_fishGradeIdx = 1;
	public string m_fishType = "n";
	public long m_exp = 0;
	public long m_gold = 0;
	public long m_grade = 1;
	/// <summary>
	/// Contest-only flag that defaults to 1; the fishing result has no counterpart.
	/// </summary>
	public long m_isOpen = 1;
	public long m_growTime = 0;
	public long m_size = 0;
	public long m_powerSkill = 0;
	public long m_feverSkill = 0;
	public long m_mySize = 0;
	public long m_myCount = 0;

	/// <summary>
	/// Contest ranking rows with size, count and profile data; like the fishing list, it starts
	/// empty.
	/// </summary>
	public List<ContestBest> m_contestBest = new List<ContestBest>();

	public class ContestBest
	{
		public long UserIdx { get; set;}
		public long Size { get; set; }
		public long Count { get; set; }
		public string PfName { get; set; }
		public string PfImg { get; set; }
		public long Level { get; set; }
	}
}

public class PvpThrowData
{
	/// <summary>
	/// Record and log fields start at -1, while the match-user numeric fields start at 0 or 1.
	/// </summary>
	public long m_pvpLogIdx = -1;

	public int m_pvpMatchUserNetId = 0;
	public string m_pvpMatchUserName = string.Empty;
	public string m_pvpMatchUserImageUrl = string.Empty;
	public int m_pvpMatchUserLevel = 0;
	public long m_pvpMatchUserRodEnchantIdx = 1;
	public long m_pvpMatchUserReelEnchantIdx = 1;
	public long m_pvpMatchUserFishlineIdx = 1;
	public long m_pvpMatchedUserUidx = 0;

	public int m_targetFishListIndex = 0;
	/// <summary>
	/// Earlier records of the matched user; starts empty.
	/// </summary>
	public List<long> m_pvpMatchPrevRecordList = new List<long>();
	public long m_pvpLimitTime = 0;

	public long m_pvpWinerUserUidx = 0;
	public long m_pvpTargetFishGradeIdx = 1;
	/// <summary>
	/// The result state starts as the lose value of the PvP state enum until a result is set.
	/// </summary>
	public string m_pvpResultState = Global.PvpStateType.lose.ToString();

	public long m_pvpMatchedUserBestRecord = -1;
	public long m_pvpMatchedUserCurrentRecord = -1;
	public long m_pvpUserCurrentRecord = -1;
	public long m_pvpUserBestRecord = -1;
}

[Serializable]
public class TestThrowData
{
	/// <summary>
	/// Only the grade index is kept in test mode, defaulting to 1 like the other holders.
	/// </summary>
	public long m_fishGradeIdx = 1;
}

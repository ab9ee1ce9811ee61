/*
 * Holds one rod's stats at one enchant level, including N, P and M triples of Ptg, material index
 * and count, and three options it turns into display lines. Grade and rare options are strings of
 * two fields split on '|', both passed with a name code to TableManager.GetString; the power skill
 * option is a number passed alone. Either way the returned string is the line's text and the
 * percent text ends in '%'. OptionExplainList recomputes the list on every read, repeating the
 * lookups.
 */
using System;
using System.Collections.Generic;

public class TBRodEnchant
{
	public TBRodEnchant()
	{
	}

	public long Idx {get; set;}
	public long RodIdx {get; set;}
	public long Level {get; set;}
	public long Durability {get; set;}
	public long Damage {get; set;}
	public long SellPrice {get; set;}
	public long RepairPrice {get; set;}
	public long NPtg {get; set;}
	public long NMatIdx {get; set;}
	public long NMatCount {get; set;}
	public long PPtg {get; set;}
	public long PMatIdx {get; set;}
	public long PMatCount {get; set;}
	public long MPtg {get; set;}
	public long MMatIdx {get; set;}
	public long MMatCount {get; set;}
	public string OptionGrade { get; set; }
	public string OptionRare { get; set; }
	public long OptionPowerSkill { get; set; }

	public long NextIdx {get; set;}

	public List<OptionExplain> OptionExplainList
	{
		get { return OptionExplainSplit(); }
	}

	/// <summary>
	/// Order is grade, rare, power skill; grade is upper-cased before splitting, and null or empty
	/// strings and skill values of zero or less are skipped, giving zero to three lines.
	/// </summary>
	public List<OptionExplain> OptionExplainSplit()
	{
		List<OptionExplain> optionList = new List<OptionExplain>();
		if (string.IsNullOrEmpty(OptionGrade) == false)
		{
			string optionExplainKey = "mybag_item_rod_des_01";
			optionList.Add(OptionExplainSplit(OptionGrade.ToUpper(), optionExplainKey));
		}

		if (string.IsNullOrEmpty(OptionRare) == false)
		{
			string optionExplainKey = "mybag_item_rod_des_02";
			optionList.Add(OptionExplainSplit(OptionRare, optionExplainKey));
		}

		if (OptionPowerSkill > 0)
		{
			string optionExplainKey = "mybag_item_rod_des_03";
			optionList.Add(OptionExplainSkillSplit(OptionPowerSkill, optionExplainKey));
		}

		return optionList;
	}

	private OptionExplain OptionExplainSplit(string option, string nameCode)
	{
		OptionExplain optionExplain = new OptionExplain();
		// Each option needs at least one '|', or reading optionSplit[1] throws
		// IndexOutOfRangeException; fields after the second are ignored. E.g. grade "a|5" becomes
		// "A|5": arg1 "A", arg2 "5", percent "5%".
		string[] optionSplit = option.Split('|');

		string arg1 = optionSplit[0];
		string arg2 = optionSplit[1];

		string explainFullString = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode, arg1, arg2);
		optionExplain.ExplainFullString = explainFullString;
		optionExplain.percent = arg2 + "%";
		return optionExplain;
	}

	/// <summary>
	/// The skill option is already a number, so nothing is split; e.g. 3 gives a line from
	/// GetString(key, 3) with percent "3%".
	/// </summary>
	private OptionExplain OptionExplainSkillSplit(long option, string nameCode)
	{
		string explainFullString = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode, option);
		OptionExplain optionExplain = new OptionExplain(){ ExplainFullString = explainFullString, percent = option + "%" };
		return optionExplain;
	}

	/// <summary>
	/// One display line: the text from TableManager and the percent text ending in '%'.
	/// </summary>
	public class OptionExplain
	{
        public OptionExplain()
        {
        }
        public string ExplainFullString { get; set; }
        public string percent { get; set; }
	}
}

/*
 * Describes one bait item and turns its two option strings into display lines. Each option holds
 * two fields split on '|'; both go with a name code to TableManager.GetString, whose result
 * becomes the line's text, and the second field is also kept as percent. OptionExplainList
 * rebuilds the list on every read, repeating the lookups.
 */
using System;
using System.Collections.Generic;

public class TBFishBait
{
	public TBFishBait()
	{
	}

	public long Idx {get; set;}
	public long SellPrice {get; set;}
	public string	UnityFile	{get; set;}
	public string NameCode {get; set;}
	public string OptionGrade { get; set; }
	public string OptionRare { get; set; }

	// 옵션설명
	public List<OptionExplain> OptionExplainList
	{
		get { return OptionExplainSplit(); }
	}

	/// <summary>
	/// Grade comes first, upper-cased before splitting, then rare; a null or empty option adds
	/// nothing, so the list holds zero to two lines.
	/// </summary>
	public List<OptionExplain> OptionExplainSplit()
	{
		List<OptionExplain> optionList = new List<OptionExplain>();
		if (string.IsNullOrEmpty(OptionGrade) == false)
		{
			string optionExplainKey = "mybag_item_bait_des_01";
			optionList.Add(OptionExplainSplit(OptionGrade.ToUpper(), optionExplainKey));
		}
		if (string.IsNullOrEmpty(OptionRare) == false)
		{
			string optionExplainKey = "mybag_item_bait_des_02";
			optionList.Add(OptionExplainSplit(OptionRare, optionExplainKey));
		}
		return optionList;
	}

	private OptionExplain OptionExplainSplit(string option, string nameCode)
	{
		OptionExplain optionExplain = new OptionExplain();
		// Each option needs at least one '|', or reading optionSplit[1] throws
		// IndexOutOfRangeException; fields after the second are ignored. E.g. grade "b|10" becomes
		// "B|10": arg1 "B", arg2 "10".
		string[] optionSplit = option.Split('|');

		string arg1 = optionSplit[0];
		string arg2 = optionSplit[1];

		string explainFullString = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode, arg1, arg2);
		optionExplain.ExplainFullString = explainFullString;
		// The percent text is the raw second field, with no '%' appended.
		optionExplain.percent = arg2;
		return optionExplain;
	}

	public class OptionExplain
	{
        public OptionExplain()
        {
        }
        public string ExplainFullString { get; set; }
        public string percent { get; set; }
	}
}

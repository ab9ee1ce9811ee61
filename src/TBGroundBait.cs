/*
 * Describes one ground bait item, with GradeUp and UniqueUp values, and turns its two option
 * strings into display lines. Each option holds two fields split on '|'; both go with a name code
 * to TableManager.GetString, whose result becomes the line's text, and the second field is kept as
 * percent. OptionExplainList rebuilds the list on every read.
 */
using System;
using System.Collections.Generic;

public class TBGroundBait
{
	public TBGroundBait()
	{
	}

	public long Idx {get; set;}
	public long GradeUp { get; set; }
	public long UniqueUp { get; set; }
	public long SellPrice { get; set; }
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
	/// Grade comes first, upper-cased before splitting, then rare; a null or empty option is
	/// skipped, so the list holds zero to two lines.
	/// </summary>
	public List<OptionExplain> OptionExplainSplit()
	{
		List<OptionExplain> optionList = new List<OptionExplain>();
		if (string.IsNullOrEmpty(OptionGrade) == false)
		{
			string optionExplainKey = "mybag_item_groundbait_des_01";
			optionList.Add(OptionExplainSplit(OptionGrade.ToUpper(), optionExplainKey));
		}
		if (string.IsNullOrEmpty(OptionRare) == false)
		{
			string optionExplainKey = "mybag_item_groundbait_des_02";
			optionList.Add(OptionExplainSplit(OptionRare, optionExplainKey));
		}
		return optionList;
	}

	private OptionExplain OptionExplainSplit(string option, string nameCode)
	{
		OptionExplain optionExplain = new OptionExplain();
		// Each option needs at least one '|', or reading optionSplit[1] throws
		// IndexOutOfRangeException; further fields are ignored. E.g. rare "3|25" gives arg1 "3"
		// and arg2 "25".
		string[] optionSplit = option.Split('|');

		string arg1 = optionSplit[0];
		string arg2 = optionSplit[1];

		string explainFullString = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode, arg1, arg2);
		optionExplain.ExplainFullString = explainFullString;
		// The percent text is the raw second field, with no '%' added.
		optionExplain.percent = arg2;
		return optionExplain;
	}
    
	/// <summary>
	/// One display line: the text from TableManager and the raw percent field.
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

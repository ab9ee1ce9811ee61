/*
 * Holds one reel's stats at one enchant level, including N, P and M triples of Ptg, material index
 * and count, and three numeric options it turns into display lines. Unlike the string options of
 * the bait and rod rows, each option here is a plain number passed alone to TableManager.GetString
 * with its name code; the result is the line's text, and the percent text is that number followed
 * by '%'. OptionExplainList builds a new list on every read.
 */
using System.Collections.Generic;

public class TBReelEnchant
{
	public TBReelEnchant()
	{
	}

	public long Idx {get; set;}
	public long ReelIdx {get; set;}
	public long Level {get; set;}
	public long Durability {get; set;}
	public long Damage { get; set; }
	public long LineLength { get; set; }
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
	public long OptionGold { get; set; }
	public long OptionExp { get; set; }
	public long OptionFeverSkill { get; set; }

	public long NextIdx {get; set;}


	public List<OptionExplain> OptionExplainList
	{
		get { return OptionExplainSplit(); }
	}
	/// <summary>
	/// Order is Gold, then Exp, then FeverSkill; values of zero or less are left out, so the list
	/// holds zero to three lines.
	/// </summary>
	private List<OptionExplain> OptionExplainSplit()
	{
		List<OptionExplain> optionList = new List<OptionExplain>();
		if (OptionGold > 0)
		{
			string optionExplainKey = "mybag_item_reel_des_01";
			optionList.Add(OptionExplainSplit(OptionGold, optionExplainKey));
		}
		if (OptionExp > 0)
		{
			string optionExplainKey = "mybag_item_reel_des_02";
			optionList.Add(OptionExplainSplit(OptionExp, optionExplainKey));
		}
		if (OptionFeverSkill > 0)
		{
			string optionExplainKey = "mybag_item_reel_des_03";
			optionList.Add(OptionExplainSplit(OptionFeverSkill, optionExplainKey));
		}
		return optionList;
	}

	private OptionExplain OptionExplainSplit(long option, string nameCode)
	{
		string explainFullString = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode, option);

		// E.g. OptionExp 15 yields a line whose text comes from GetString(key, 15) and whose
		// percent is "15%".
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

/*
 * Holds a per-channel list of bot equipment sets, each naming a rod enchant index, a reel enchant
 * index and a fishing line index.
 */
using System.Collections.Generic;

public class TBPvpBotSetting
{
	public TBPvpBotSetting()
	{
	}

	public long Idx {get; set;}
	public long Channel {get; set;}
	public List<PvpBotEquip> PvpBotEquips { get; set; }

	public class PvpBotEquip
    {
        public PvpBotEquip()
        {
        }

	    public long botRodEnchantIdx { get; set; }
	    public long botReelEnchantIdx { get; set; }
	    public long botFishLineIdx { get; set; }
	}

}

/// <summary>
/// One chest entry: chest type, item type, index and count, and a Ptg value.
/// </summary>
public class TBTreasureChest
{
    public TBTreasureChest() { }

    public long Idx { get; set; }
    public string ChestType { get; set; }
    public string ItemType { get; set; }
    public long ItemIdx { get; set; }
    public long ItemCount { get; set; }
    public long Ptg { get; set; }


}

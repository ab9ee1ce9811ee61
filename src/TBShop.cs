/// <summary>
/// Data record for a shop entry: item and count, price type and amount, string sell flag, level
/// limit.
/// </summary>
public class TBShop
{
    public TBShop() { }

    public long Idx { get; set; }
    public string ItemType { get; set; }
    public long ItemIdx { get; set; }
    public int ItemCount { get; set; }
    public string PriceType { get; set; }
    public int Price { get; set; }
    public string IsSell { get; set; }
    public int LimitLevel { get; set; }

}

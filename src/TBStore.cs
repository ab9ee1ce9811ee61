/// <summary>
/// Data record for a store entry: name and info codes, item type, count and bonus, package type and
/// index, level and buy limits, price, OnlyOnce and RemoveAds as longs, and per-platform product
/// ids.
/// </summary>
public class TBStore
{
    public TBStore() { }

    public long Idx { get; set; }
    public string NameCode { get; set; }
    public string ItemType { get; set; }
    public long ItemCount { get; set; }
    public long Bonus { get; set; }
    public string PackageType { get; set; }
    public long PackageIdx { get; set; }
    public string InfoCode { get; set; }
    public long LimitLevel { get; set; }
    public long MaxBuyCount { get; set; }
    public long StorePrice { get; set; }
    public long OnlyOnce { get; set; }
    public long RemoveAds { get; set; }
    public string GoogleProductId { get; set; }
    public string IosProductId { get; set; }


}

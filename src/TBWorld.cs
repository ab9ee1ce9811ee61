/// <summary>
/// World record with name code, map background and ranking id.
/// </summary>
public class TBWorld
{
    public TBWorld() { }

    public long Idx { get; set; }
    public string NameCode { get; set; }
    public string WorldMapBg { get; set; }
    public long rankingId { get; set; }


}

/// <summary>
/// Ticket record: numeric type and value, name and info codes, a UnityFile string.
/// </summary>
public class TBTicket
{
    public TBTicket() { }

    public long Idx { get; set; }
    public long Type { get; set; }
    public long Value { get; set; }
    public string NameCode { get; set; }
    public string InfoCode { get; set; }
    public string UnityFile { get; set; }


}

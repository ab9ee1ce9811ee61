/// <summary>
/// Holds one contest row linking a world index to name and info codes.
/// </summary>
public class TBContest
{
	public TBContest()
	{
	}

	public long Idx {get; set;}
	public long WorldIdx {get; set;}
	public string NameCode {get; set;}
	public string InfoCode {get; set;}
}

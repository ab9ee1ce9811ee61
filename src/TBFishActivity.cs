/// <summary>
/// Holds one activity value keyed by map index and a Mul value.
/// </summary>
public class TBFishActivity
{
	public TBFishActivity()
	{
	}

	public long Idx {get; set;}
	public long MapIdx {get; set;}
	public long Mul {get; set;}
	public long	Activity	{get; set;}
}

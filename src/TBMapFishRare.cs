/// <summary>
/// Links a map and a level group string to a FishRareIdx.
/// </summary>
public class TBMapFishRare
{
	public TBMapFishRare()
	{
	}

	public long MapIdx {get; set;}
	public string GroupLevel { get; set; }
	public long FishRareIdx {get; set;}

}

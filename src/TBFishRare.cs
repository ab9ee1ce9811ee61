/*
 * Groups a list of fish indexes under one index, the one TBMapFishRare refers to as FishRareIdx.
 */
using System.Collections.Generic;

public class TBFishRare
{
	public TBFishRare()
	{
	}

	public long Idx {get; set;}
    public List<long> FishIdxList { get; set; }
}

/// <summary>
/// Holds one rod row: rarity, max level, Unity rod and grip files and textures, name code and a
/// NextIdx.
/// </summary>
public class TBRod
{
	public TBRod()
	{
	}

	public long Idx {get; set;}
	public long Rare {get; set;}
	public long MaxLevel { get; set; }
	public string UnityFileRod { get; set; }
	public string UnityTextureRod { get; set; }
	public string UnityFileGrip { get; set; }
	public string UnityTextureGrip { get; set; }
	public string NameCode { get; set; }
	public long NextIdx { get; set; }
}

/// <summary>
/// Holds one reel row: rarity, type, max level, Unity model file, body and handle textures, name
/// code and a NextIdx.
/// </summary>
public class TBReel
{
	public TBReel()
	{
	}

	public long Idx {get; set;}
	public long Rare {get; set;}
	public string ReelType {get; set;}
	public long MaxLevel { get; set; }
	public string UnityFileReel { get; set; }
	public string UnityTextureReelBody { get; set; }
	public string UnityTextureReelHandle { get; set; }
	public string NameCode { get; set; }
	public long NextIdx { get; set; }
}

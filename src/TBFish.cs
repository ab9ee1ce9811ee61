/// <summary>
/// Holds one fish row: type, rarity, Unity model and icon files, scale and name code.
/// </summary>
public class TBFish
{
	public TBFish()
	{
	}

	public long Idx {get; set;}
	public string FishType {get; set;}
	public long Rare {get; set;}
	public string UnityFile {get; set;}
	public string IconFile {get;set;}
	public long UnityScale {get; set;}
	public string NameCode {get; set;}
}

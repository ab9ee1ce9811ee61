/// <summary>
/// Holds one currency row with its Unity asset file and name code.
/// </summary>
public class TBCurrency
{
	public TBCurrency()
	{
	}

	public long Idx {get; set;}
	public string UnityFile {get; set;}
	public string NameCode {get; set;}
}

/// <summary>
/// Holds one common setting as a code string paired with a string value.
/// </summary>
public class TBCommonEnv
{
	public TBCommonEnv()
	{
	}

	public long Idx {get; set;}
	public string	Code	{get; set;}
	public string	Value	{get; set;}
}

/// <summary>
/// Maps a country code to the name of its flag sprite.
/// </summary>
public class TBCountryFlag
{
	public TBCountryFlag()
	{
	}

	public long Idx {get; set;}
	public string	CountryCode	{get; set;}
	public string	SpriteName	{get; set;}
}

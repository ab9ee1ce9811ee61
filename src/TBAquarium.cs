/// <summary>
/// Holds one aquarium row: default and maximum scale, a price and an additional price each with its
/// type, and a name code.
/// </summary>
public class TBAquarium
{
	public TBAquarium()
	{
	}

	public long Idx {get; set;}
	public long	DefaultScale	{get; set;}
	public long	MaxScale	{get; set;}
	public string	PriceType	{get; set;}
	public long	Price	{get; set;}
	public string	AddPriceType	{get; set;}
	public long	AddPrice	{get; set;}
	public string	NameCode	{get; set;}
}

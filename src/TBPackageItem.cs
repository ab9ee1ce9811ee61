/// <summary>
/// Holds one item inside a package: package index, item type, index and count.
/// </summary>
public class TBPackageItem
{
	public TBPackageItem()
	{
	}

	public long Idx {get; set;}
	public long	PackageIdx	{get; set;}
	public string	ItemType	{get; set;}
	public long	ItemIdx	{get; set;}
	public long	ItemCount	{get; set;}
}

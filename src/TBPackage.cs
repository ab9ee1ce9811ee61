/// <summary>
/// Holds one package row and decides whether it is offered at a given user level.
/// </summary>
public class TBPackage
{
	public TBPackage()
	{
	}

	public long Idx {get; set;}
	public long	packageIdx	{get; set;}
	public string	nameCode	{get; set;}
	public string	spriteName	{get; set;}
	public long	coolTime	{get; set;}
	public long	reactiveCount	{get; set;}
	public long	minLevel	{get; set;}
	public long	maxLevel	{get; set;}
	public long	storeIdx	{get; set;}

	/// <summary>
	/// A bound of 0 or less means no bound; otherwise the level must lie in minLevel..maxLevel
	/// inclusive. E.g. min 10, max 0: level 5 gives false, level 50 gives true.
	/// </summary>
	public bool isActive(long userLevel)
	{
		if(0 < minLevel && minLevel > userLevel)
			return false;

		if(0 < maxLevel && maxLevel < userLevel)
			return false;

		return true;
	}
}

/*
 * Holds one booster row: type, value, sell price, Unity asset file and name code.
 */
using System;

public class TBBooster
{
	public TBBooster()
	{
	}

	public long Idx {get; set;}
	public long	Type	{get; set;}
	public long	Value	{get; set;}
	public long	SellPrice	{get; set;}
	public string	UnityFile	{get; set;}
	public string	NameCode	{get; set;}
}

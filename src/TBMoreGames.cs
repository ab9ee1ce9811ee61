/*
 * Holds one more-games entry: type, an IsReward value as a long, cool time, sprite name, and
 * Google and Apple URLs.
 */
using System;

public class TBMoreGames
{
	public TBMoreGames()
	{
	}

	public long Idx {get; set;}
	public long	Type	{get; set;}
	public long	IsReward	{get; set;}
	public long	CoolTime	{get; set;}
	public string	SpriteName	{get; set;}
	public string	GoogleUrl	{get; set;}
	public string	AppleUrl	{get; set;}
}

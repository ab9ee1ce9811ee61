/*
 * Serializable record of one equipped tool: its type, in-use flag, index, enchant index and
 * durability, all plain get/set properties with no checks. The ItemIdx property reads and writes
 * m_enchantIdx. Numeric fields start at 1.
 */
using UnityEngine;

[System.Serializable]
public class EquipTool
{
	[SerializeField]
	string		m_itemType;
	[SerializeField]
	bool		m_isUse;
	[SerializeField]
	long		m_idx 			= 1;
	[SerializeField]
	long 		m_enchantIdx 	= 1;
	[SerializeField]
	long   		m_durability   	= 1;

	public EquipTool (string itemType, bool isUse)
	{
		ItemType			= itemType;
		IsUse				= isUse;
	}
	
	public long Idx
	{
		get { return m_idx; }
		set { m_idx = value;}
	}

	public long ItemIdx
	{
		get{ return m_enchantIdx; }
		set{ m_enchantIdx = value; }
	}
	
	public string ItemType
	{
		get { return m_itemType; }
		set { m_itemType = value; }
	}
	
	public long Durability
	{
		get { return m_durability; }
		set { m_durability = value; }
	}
	
	public bool IsUse
	{
		get { return m_isUse; }
		set { m_isUse = value; }
	}
}

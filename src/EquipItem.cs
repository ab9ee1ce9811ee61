/*
 * Serializable record of one equipped item: its type, count, in-use flag and two indices. Each is
 * a plain get/set property over a private field that Unity stores because of SerializeField. Both
 * indices start at 1 until set.
 */
using UnityEngine;

[System.Serializable]
public class EquipItem
{
	[SerializeField]
	string			m_itemType;
	[SerializeField]
	long			m_itemCount;
	[SerializeField]
	bool			m_isUse;
	[SerializeField]
	long			m_idx			= 1;
	[SerializeField]
	long 			m_itemIdx 		= 1;
	
	public EquipItem (string itemType, bool isUse)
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
		get{ return m_itemIdx; }
		set{ m_itemIdx = value; }
	}
	
	public string ItemType
	{
		get { return m_itemType; }
		set { m_itemType = value; }
	}
	
	public long ItemCount
	{
		get { return m_itemCount; }
		set { m_itemCount = value; }
	}
	
	public bool IsUse
	{
		get { return m_isUse; }
		set { m_isUse = value; }
	}
}

/*
 * Per-item component holding user item and item indices, counts, price, item and price type
 * strings and a user fish index.
 */
using UnityEngine;

public class UIWaterTankBoostData : MonoBehaviour 
{
	public long		m_userItemIdx	  		= 0;
	public long		m_itemIdx	      	    = 0;
	public long		m_itemCount		        = 0;		// 소지 수량
	public long		m_sellCount				= 0;		// 판매 수량

	public long		m_price					= 0;
	public string   m_itemType             = string.Empty;
	public string	m_priceType				= string.Empty;
	public long		m_userFishIdx			= 0;
}

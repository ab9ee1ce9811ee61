/*
 * Holds one aquarium entry's indices, scale values and an m_isMaster string.
 */
using UnityEngine;

public class UIWatertankData : MonoBehaviour 
{
	public long m_userAquariumIdx		= 0;
	public long m_aquariumIdx			= 0;
	public long m_scale					= 0;
	public long m_curScale				= 0;
	public string m_isMaster			= string.Empty;
}

/*
 * Passes onEnd to the linked UIAdsFreeGift, which hides the gift box.
 */
using UnityEngine;

public class UIAdsFreeGiftButton : MonoBehaviour
{
	[SerializeField]
	UIAdsFreeGift m_adsFreeGift;

	public void onEnd()
	{
		m_adsFreeGift.onEnd();
	}
}

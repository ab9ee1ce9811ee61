// Stand-in for NGUI's UIBasicSprite: the sprite/texture base that keeps its fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	private float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

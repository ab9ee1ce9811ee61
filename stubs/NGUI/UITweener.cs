// Stand-in for NGUI's UITweener: keeps play direction and tweenFactor, advanced each frame; values aren't applied.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public float tweenFactor;
	private float mDirection = 1f;

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		tweenFactor = mDirection > 0f ? 0f : 1f;
	}

	public void Sample(float factor, bool isFinished)
	{
		tweenFactor = Mathf.Clamp01(factor);
	}

	protected void Update()
	{
		tweenFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (tweenFactor >= 0f && tweenFactor <= 1f)
			return;
		if (style == Style.Loop)
		{
			tweenFactor -= Mathf.Floor(tweenFactor);
		}
		else if (style == Style.PingPong)
		{
			tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
			mDirection = -mDirection;
		}
		else
		{
			tweenFactor = Mathf.Clamp01(tweenFactor);
			enabled = false;
		}
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.mDirection = 1f;
		comp.tweenFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}

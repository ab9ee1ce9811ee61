// Stand-in for NGUI's TypewriterEffect: text shows at once; onFinished fires on the next frame after a reset.
using System.Collections.Generic;

public class TypewriterEffect : UnityEngine.MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private bool mPending = true;

	public void ResetToBeginning()
	{
		mPending = true;
	}

	private void OnEnable()
	{
		mPending = true;
	}

	private void Update()
	{
		if (!mPending)
			return;
		mPending = false;
		EventDelegate.Execute(onFinished);
	}
}

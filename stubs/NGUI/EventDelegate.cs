// Stand-in for NGUI's EventDelegate: a callback kept in a list (onClick, onFinished) and run in order.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	private EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null)
			return null;
		foreach (EventDelegate del in list)
		{
			if (del.mCallback == callback)
				return del;
		}
		var added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
			list[i]?.mCallback?.Invoke();
	}
}

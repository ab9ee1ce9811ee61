// Stand-in for NGUI's UIButton: onClick delegates, isEnabled, and UIButton.current while a click runs.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	// What a tap does: runs onClick with current set to this button. A disabled button ignores it.
	public void Click()
	{
		if (!isEnabled)
			return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}

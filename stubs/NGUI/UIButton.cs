// Stand-in for NGUI's UIButton: onClick delegates, isEnabled and UIButton.current are kept.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;
}

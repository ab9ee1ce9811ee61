// Stand-in for NGUI's UILabel: keeps its text and font.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

// Stand-in for NGUI's UIWidget: a drawn rectangle that keeps its color, size and depth.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	private int mWidth = 100;
	private int mHeight = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector4 drawingDimensions
	{
		get { return new Vector4(-mWidth * 0.5f, -mHeight * 0.5f, mWidth * 0.5f, mHeight * 0.5f); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}
}

// Stand-in for NGUI's UISprite: keeps the atlas sprite name it shows; there is no atlas, so any named sprite counts as valid.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public string spriteName;

	private Material mMaterial;

	public Material material
	{
		get { return mMaterial ?? (mMaterial = new Material()); }
	}

	public bool isValid
	{
		get { return !string.IsNullOrEmpty(spriteName); }
	}
}

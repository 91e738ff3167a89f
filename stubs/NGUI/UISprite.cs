// Stand-in for NGUI: UISprite and UIAtlas. The sprite holds its atlas, sprite name and fill; nothing is drawn.
using UnityEngine;

// An atlas of sprites, loaded from an asset and handed to sprites.
public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;
	[SerializeField] Vector4 mBorder = Vector4.zero;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Filled part of the sprite, 0..1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	// Sliced border in pixels: left, bottom, right, top.
	public Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}
}

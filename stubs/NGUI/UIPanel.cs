// Stand-in for NGUI: UIPanel, UIDrawCall, UIRoot and UIViewport, plain holders of their settings. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}
}

public class UIPanel : UIRect
{
	// Enabled panels.
	public static List<UIPanel> list = new List<UIPanel>();

	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	// Visible region in local space: centre x, y and size z, w (used when clipping).
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	// Shift of the visible region; a scroll view moves the panel and shifts this the other way.
	public Vector2 clipOffset = Vector2.zero;

	public int depth = 0;

	[SerializeField] float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	// Brings the anchored rectangles under the panel up to date.
	public void Refresh()
	{
		foreach (UIRect rect in GetComponentsInChildren<UIRect>())
			rect.UpdateAnchors();
	}

	// Size of the visible region: the clip size, or the screen without clipping.
	public Vector2 GetViewSize()
	{
		if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		return new Vector2(Screen.width, Screen.height);
	}

	// Corners of the visible region in world space: bottom-left, top-left, top-right, bottom-right.
	public override Vector3[] worldCorners
	{
		get
		{
			Vector2 size = GetViewSize();
			float cx = clipping != UIDrawCall.Clipping.None ? baseClipRegion.x + clipOffset.x : 0f;
			float cy = clipping != UIDrawCall.Clipping.None ? baseClipRegion.y + clipOffset.y : 0f;
			float x0 = cx - size.x * 0.5f, x1 = cx + size.x * 0.5f;
			float y0 = cy - size.y * 0.5f, y1 = cy + size.y * 0.5f;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}
}

public class UIRoot : MonoBehaviour
{
	// Height of the screen in UI units.
	public int activeHeight = 720;
}

// Fits a camera to a region of another camera's view.
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
}

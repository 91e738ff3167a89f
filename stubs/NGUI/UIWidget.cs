// Stand-in for NGUI: UIWidget, a rectangle with size, pivot, depth and colour. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public delegate void OnDimensionsChanged();

	// Called after the width or height changed.
	public OnDimensionsChanged onChange;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// The rectangle stays where it is: the position moves to the new pivot point.
			Vector3 before = PivotPoint();
			mPivot = value;
			Vector3 after = PivotPoint();
			Transform t = transform;
			t.localPosition = t.localPosition + (after - before);
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			if (value < 0) value = 0;
			if (mWidth == value) return;
			mWidth = value;
			if (onChange != null) onChange();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (value < 0) value = 0;
			if (mHeight == value) return;
			mHeight = value;
			if (onChange != null) onChange();
		}
	}

	// Where the pivot lies inside the rectangle: (0,0) bottom-left to (1,1) top-right.
	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	// Corners around the pivot in local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[]
			{
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	// Bounds of the rectangle in its own local space.
	public Bounds CalculateBounds()
	{
		Vector3[] c = localCorners;
		Bounds b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	// Places the rectangle by its bottom-left corner (x, y) in parent space and gives it the size.
	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		float px = Mathf.Floor(x + width * po.x + 0.5f);
		float py = Mathf.Floor(y + height * po.y + 0.5f);
		Transform t = transform;
		t.localPosition = new Vector3(px, py, t.localPosition.z);
		this.width = Mathf.FloorToInt(width + 0.5f);
		this.height = Mathf.FloorToInt(height + 0.5f);
	}

	// Rounds the position to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	protected override void OnAnchor()
	{
		Transform t = transform;
		Transform parent = t.parent;
		Vector3 pos = t.localPosition;
		Vector2 po = pivotOffset;
		int oldWidth = mWidth, oldHeight = mHeight;

		if (leftAnchor.target && rightAnchor.target)
		{
			float left = ToParent(parent, GetAnchorSide(leftAnchor, true)).x + leftAnchor.absolute;
			float right = ToParent(parent, GetAnchorSide(rightAnchor, true)).x + rightAnchor.absolute;
			mWidth = Mathf.Max(0, Mathf.RoundToInt(right - left));
			pos.x = Mathf.Lerp(left, right, po.x);
		}
		if (bottomAnchor.target && topAnchor.target)
		{
			float bottom = ToParent(parent, GetAnchorSide(bottomAnchor, false)).y + bottomAnchor.absolute;
			float top = ToParent(parent, GetAnchorSide(topAnchor, false)).y + topAnchor.absolute;
			mHeight = Mathf.Max(0, Mathf.RoundToInt(top - bottom));
			pos.y = Mathf.Lerp(bottom, top, po.y);
		}
		t.localPosition = pos;
		if ((oldWidth != mWidth || oldHeight != mHeight) && onChange != null) onChange();
	}

	static Vector3 ToParent(Transform parent, Vector3 world)
	{
		return parent != null ? parent.InverseTransformPoint(world) : world;
	}

	// The pivot point, measured from the bottom-left corner.
	Vector3 PivotPoint()
	{
		Vector2 po = pivotOffset;
		return new Vector3(po.x * mWidth, po.y * mHeight, 0f);
	}
}

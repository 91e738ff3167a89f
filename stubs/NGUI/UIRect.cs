// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha, anchors, cached transform).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// One side of a rectangle tied to a side of a target: relative 0..1 across the target, plus absolute pixels.
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[System.NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	UIRoot mRoot;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	// The UIRoot above this rectangle.
	public UIRoot root
	{
		get
		{
			if (mRoot == null) mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			return mRoot;
		}
	}

	public bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
	}

	// Ties all four sides to the target with no offsets; null removes the anchors.
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		ResetAnchors();
		if (t != null) UpdateAnchors();
	}

	// Looks up the rectangles that the anchor targets carry.
	public void ResetAnchors()
	{
		leftAnchor.rect = leftAnchor.target ? leftAnchor.target.GetComponent<UIRect>() : null;
		rightAnchor.rect = rightAnchor.target ? rightAnchor.target.GetComponent<UIRect>() : null;
		bottomAnchor.rect = bottomAnchor.target ? bottomAnchor.target.GetComponent<UIRect>() : null;
		topAnchor.rect = topAnchor.target ? topAnchor.target.GetComponent<UIRect>() : null;
	}

	// Moves the sides onto their anchor targets.
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	// The parent changed: forget what was looked up through it.
	public virtual void ParentHasChanged()
	{
		mRoot = null;
		ResetAnchors();
	}

	protected virtual void OnAnchor() { }

	// Corners of this rectangle in world space: bottom-left, top-left, top-right, bottom-right.
	public abstract Vector3[] worldCorners { get; }

	// Where the target side lies in world space, for one anchor.
	protected static Vector3 GetAnchorSide(AnchorPoint ap, bool horizontal)
	{
		Vector3[] c = ap.rect != null ? ap.rect.worldCorners : null;
		if (c == null)
		{
			return ap.target.position;
		}
		if (horizontal)
		{
			float x = Mathf.Lerp(c[0].x, c[2].x, ap.relative);
			return new Vector3(x, (c[0].y + c[2].y) * 0.5f, c[0].z);
		}
		float y = Mathf.Lerp(c[0].y, c[2].y, ap.relative);
		return new Vector3((c[0].x + c[2].x) * 0.5f, y, c[0].z);
	}
}

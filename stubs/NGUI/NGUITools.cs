// Stand-in for NGUI: NGUITools, helpers that work on the GameObject hierarchy.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// Instantiates the prefab under the parent (an empty object when prefab is null), keeping its local placement and taking the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject();
		if (go == null) return null;
		if (prefab != null) go.name = prefab.name;

		if (parent != null)
		{
			Transform t = go.transform;
			Vector3 pos = prefab != null ? prefab.transform.localPosition : Vector3.zero;
			Quaternion rot = prefab != null ? prefab.transform.localRotation : Quaternion.identity;
			Vector3 scale = prefab != null ? prefab.transform.localScale : Vector3.one;
			t.parent = parent.transform;
			t.localPosition = pos;
			t.localRotation = rot;
			t.localScale = scale;
			go.layer = parent.layer;
		}
		return go;
	}

	// Destroys every child of the transform (they are taken off the parent at once).
	public static void DestroyChildren(Transform t)
	{
		if (t == null) return;
		for (int i = t.childCount - 1; i >= 0; --i)
		{
			Transform child = t.GetChild(i);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	// The first component of type T on the object or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The top-most object above go (go itself when it has no parent).
	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	// The enabled camera that sees the layer, a UICamera first.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uic in UICamera.list)
		{
			Camera cam = uic.GetComponent<Camera>();
			if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		}

		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;

		Camera[] cameras = new Camera[Camera.allCamerasCount];
		Camera.GetAllCameras(cameras);
		foreach (Camera cam in cameras)
		{
			if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	// Raises the panels (or, without panels, the widgets) under go above everything else of theirs.
	public static void BringForward(GameObject go)
	{
		if (go == null) return;

		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		if (panels.Length > 0)
		{
			HashSet<UIPanel> own = new HashSet<UIPanel>(panels);
			int maxOther = int.MinValue;
			foreach (UIPanel p in UIPanel.list)
				if (!own.Contains(p) && p.depth > maxOther) maxOther = p.depth;
			if (maxOther == int.MinValue) return;

			int minOwn = int.MaxValue;
			foreach (UIPanel p in panels) if (p.depth < minOwn) minOwn = p.depth;
			int shift = maxOther + 1 - minOwn;
			if (shift > 0) foreach (UIPanel p in panels) p.depth += shift;
			return;
		}

		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		if (widgets.Length == 0) return;
		UIPanel panel = FindInParents<UIPanel>(go);
		GameObject scope = panel != null ? panel.gameObject : GetRoot(go);
		HashSet<UIWidget> ownWidgets = new HashSet<UIWidget>(widgets);
		int maxDepth = int.MinValue;
		foreach (UIWidget w in scope.GetComponentsInChildren<UIWidget>(true))
			if (!ownWidgets.Contains(w) && w.depth > maxDepth) maxDepth = w.depth;
		if (maxDepth == int.MinValue) return;

		int minDepth = int.MaxValue;
		foreach (UIWidget w in widgets) if (w.depth < minDepth) minDepth = w.depth;
		int diff = maxDepth + 1 - minDepth;
		if (diff > 0) foreach (UIWidget w in widgets) w.depth += diff;
	}

	// Tells the rectangles under go that their parent changed.
	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (UIRect rect in go.GetComponentsInChildren<UIRect>(true))
			rect.ParentHasChanged();
	}
}

// Stand-in for NGUI: NGUIMath and NGUIText, plain helpers that compute from their inputs.
using System.Text;
using UnityEngine;

public static class NGUIMath
{
	// 0xRRGGBBAA to a colour.
	public static Color HexToColor(uint val)
	{
		float r = ((val >> 24) & 0xFF) / 255f;
		float g = ((val >> 16) & 0xFF) / 255f;
		float b = ((val >> 8) & 0xFF) / 255f;
		float a = (val & 0xFF) / 255f;
		return new Color(r, g, b, a);
	}

	// Where the pivot lies inside a rectangle: (0,0) bottom-left to (1,1) top-right.
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		switch (pv)
		{
			case UIWidget.Pivot.TopLeft: return new Vector2(0f, 1f);
			case UIWidget.Pivot.Top: return new Vector2(0.5f, 1f);
			case UIWidget.Pivot.TopRight: return new Vector2(1f, 1f);
			case UIWidget.Pivot.Left: return new Vector2(0f, 0.5f);
			case UIWidget.Pivot.Right: return new Vector2(1f, 0.5f);
			case UIWidget.Pivot.BottomLeft: return new Vector2(0f, 0f);
			case UIWidget.Pivot.Bottom: return new Vector2(0.5f, 0f);
			case UIWidget.Pivot.BottomRight: return new Vector2(1f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}

	// World-space bounds of every widget under the transform (empty bounds at its position if there is none).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);

		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);

		bool first = true;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				if (first) { b = new Bounds(c, Vector3.zero); first = false; }
				else b.Encapsulate(c);
			}
		}
		return b;
	}

	// Bounds of every widget under content, in the local space of relativeTo.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		bool first = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(c);
				if (first) { b = new Bounds(p, Vector3.zero); first = false; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	// Removes colour and style tags: [rrggbb], [rrggbbaa], [-], [b], [/b], [i], [/i], [u], [/u], [s], [/s], [c], [/c], [sub], [/sub], [sup], [/sup].
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i + 1);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
				{
					i = close + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "c": case "/c": case "sub": case "/sub": case "sup": case "/sup": case "/url":
				return true;
		}
		if (s.StartsWith("url=")) return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (char ch in s)
		{
			if (!System.Uri.IsHexDigit(ch)) return false;
		}
		return true;
	}

	// Width of one glyph: wide (CJK, full-width) glyphs take the whole font size, others half.
	public static float GlyphWidth(char ch, int fontSize)
	{
		bool wide = ch >= 0x1100 && (ch <= 0x115F || (ch >= 0x2E80 && ch <= 0xA4CF) || (ch >= 0xAC00 && ch <= 0xD7A3) || (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFF00 && ch <= 0xFF60) || (ch >= 0xFFE0 && ch <= 0xFFE6));
		return wide ? fontSize : fontSize * 0.5f;
	}
}

// Stand-in for NGUI: UILabel, a widget that holds its text and text settings. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	// Widest a line may get before it wraps; 0 keeps every line whole.
	public int overflowWidth = 0;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Max(0, value); }
	}

	// Size the text takes at the font size: half the size per narrow glyph, the full size per wide
	// (CJK) glyph, a line of font size per line; colour tags like [ff0000] and [-] take no room.
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return Vector2.zero;
			string plain = NGUIText.StripSymbols(mText);
			float maxWidth = 0f;
			int lines = 0;
			foreach (string line in plain.Split('\n'))
			{
				float w = 0f;
				foreach (char ch in line) w += NGUIText.GlyphWidth(ch, mFontSize);
				if (overflowWidth > 0 && w > overflowWidth)
				{
					lines += Mathf.CeilToInt(w / overflowWidth);
					w = overflowWidth;
				}
				else
				{
					++lines;
				}
				if (w > maxWidth) maxWidth = w;
			}
			return new Vector2(maxWidth, lines * mFontSize);
		}
	}
}

// Stand-in for NGUI's UILabel: a widget that shows text. Keeps text, font, size, colours, effects and
// overflow; wraps and measures the text by NGUIText's plain measure. Draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Crispness { Never, OnDesktop, Always }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] Object mFont;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mApplyGradient;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] int mSpacingX, mSpacingY;
	[SerializeField] int mMaxLineCount;
	[SerializeField] bool mEncoding = true;
	[SerializeField] NGUIText.SymbolStyle mSymbols = NGUIText.SymbolStyle.Normal;

	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	string mProcessedText;
	Vector2 mPrintedSize;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			ProcessText();
		}
	}

	public int fontSize { get { return mFontSize; } set { if (mFontSize != value) { mFontSize = value; ProcessText(); } } }
	public int defaultFontSize { get { return mFontSize; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; ProcessText(); } }
	public Object ambigiousFont { get { return mFont != null ? mFont : mTrueTypeFont; } set { mFont = value; } }
	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { if (mOverflow != value) { mOverflow = value; ProcessText(); } } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; ProcessText(); } }
	public bool multiLine { get { return mMaxLineCount != 1; } set { mMaxLineCount = value ? 0 : 1; ProcessText(); } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
	public NGUIText.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; } }
	public bool isAnchoredHorizontally { get { return leftAnchor.target != null || rightAnchor.target != null; } }
	public bool isAnchoredVertically { get { return bottomAnchor.target != null || topAnchor.target != null; } }

	/// <summary>The text as it is shown: wrapped to the width unless the label grows freely.</summary>
	public string processedText { get { if (mProcessedText == null) ProcessText(); return mProcessedText; } }

	/// <summary>The size that the shown text takes.</summary>
	public Vector2 printedSize { get { if (mProcessedText == null) ProcessText(); return mPrintedSize; } }


	public void ProcessText()
	{
		bool wrap = mOverflow != Overflow.ResizeFreely;
		var plain = mEncoding ? NGUIText.StripSymbols(mText) : mText;
		mProcessedText = wrap ? NGUIText.WrapText(plain, mFontSize, mSpacingX, width) : plain;
		if (mMaxLineCount > 0)
		{
			var lines = mProcessedText.Split('\n');
			if (lines.Length > mMaxLineCount) mProcessedText = string.Join("\n", lines, 0, mMaxLineCount);
		}
		mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText, mFontSize, mSpacingX, mSpacingY);
		if (mOverflow == Overflow.ResizeFreely) SetDimensions(Mathf.Max(minWidth, Mathf.CeilToInt(mPrintedSize.x)), Mathf.Max(minHeight, Mathf.CeilToInt(mPrintedSize.y)));
		else if (mOverflow == Overflow.ResizeHeight) SetDimensions(width, Mathf.Max(minHeight, Mathf.CeilToInt(mPrintedSize.y)));
		MarkAsChanged();
	}

	/// <summary>
	/// Empty here. NGUI copies the label's settings into NGUIText's shared state.
	/// </summary>
	public void UpdateNGUIText() { }
	/// <summary>
	/// Here this only processes the text again. NGUI also snaps the label's size and position to
	/// whole pixels.
	/// </summary>
	public override void MakePixelPerfect() { ProcessText(); }
	/// <summary>
	/// Here this only processes the text again. NGUI resizes the label to fit its printed text.
	/// </summary>
	public void AssumeNaturalSize() { ProcessText(); }

	public bool Wrap(string text, out string final) { return Wrap(text, out final, 1000000); }

	public bool Wrap(string text, out string final, int height)
	{
		final = NGUIText.WrapText(text, mFontSize, mSpacingX, width);
		int lines = final.Split('\n').Length;
		return lines * (mFontSize + mSpacingY) <= height;
	}

	/// <summary>
	/// Both always return null here, while NGUI returns the url or word found under the point.
	/// </summary>
	public string GetUrlAtPosition(Vector3 worldPos) { return null; }
	public string GetWordAtPosition(Vector3 worldPos) { return null; }
}

// Stand-in for NGUI's NGUIText: text alignment and the plain text measure the label stand-in uses
// (each character a square of the font size, half as wide for ASCII; no font is read).
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
	public enum SymbolStyle { None, Normal, Colored }

	/// <summary>The text without its colour and style codes ([ff0000], [-], [b], [url=...], ...).</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		var sb = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1))) { i = close; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		if (s == "-" || s == "b" || s == "/b" || s == "i" || s == "/i" || s == "u" || s == "/u" || s == "s" || s == "/s"
			|| s == "sub" || s == "/sub" || s == "sup" || s == "/sup" || s == "c" || s == "/c" || s == "/url" || s.StartsWith("url=")) return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (char c in s) if (!System.Uri.IsHexDigit(c)) return false;
		return true;
	}

	/// <summary>The width of one line of text at the given font size.</summary>
	public static float LineWidth(string line, int fontSize, float spacingX)
	{
		float w = 0f;
		foreach (char c in StripSymbols(line)) w += (c < 0x80 ? fontSize * 0.5f : fontSize) + spacingX;
		return w;
	}

	/// <summary>Breaks the text into lines no wider than the given width (0: no limit).</summary>
	public static string WrapText(string text, int fontSize, float spacingX, int maxWidth)
	{
		if (string.IsNullOrEmpty(text) || maxWidth <= 0) return text ?? "";
		var sb = new StringBuilder();
		float w = 0f;
		foreach (char c in text)
		{
			if (c == '\n') { sb.Append(c); w = 0f; continue; }
			float cw = (c < 0x80 ? fontSize * 0.5f : fontSize) + spacingX;
			if (w + cw > maxWidth && w > 0f) { sb.Append('\n'); w = 0f; }
			sb.Append(c);
			w += cw;
		}
		return sb.ToString();
	}

	public static Vector2 CalculatePrintedSize(string text, int fontSize, float spacingX, float spacingY)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		var lines = text.Split('\n');
		float w = 0f;
		foreach (var l in lines) w = Mathf.Max(w, LineWidth(l, fontSize, spacingX));
		return new Vector2(w, lines.Length * fontSize + (lines.Length - 1) * spacingY);
	}
}

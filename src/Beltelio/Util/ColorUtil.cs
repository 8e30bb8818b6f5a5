using UnityEngine;

namespace Beltelio.Util {
    /// <summary>
    /// ColorのUtilクラス
    /// </summary>
    public static class ColorUtil {
		/// <summary>
		/// 色の16進数表現をColorに変換する
		/// </summary>
		/// <returns>変換後のColor</returns>
		/// <param name="colorCode">色の16進数表現(#なし)</param>
		public static Color HexToColor(string colorCode) {
			// Expects at least six hex digits with no '#'. Shorter input throws, digits past six
			// are ignored, and alpha stays 1. "FF8000" gives (1, 0.502, 0).
			float r = System.Convert.ToUInt32(colorCode.Substring(0, 2), 16) / 255f;
			float g = System.Convert.ToUInt32(colorCode.Substring(2, 2), 16) / 255f;
			float b = System.Convert.ToUInt32(colorCode.Substring(4, 2), 16) / 255f;
			return new Color(r, g, b);
		}
		/// <summary>
		/// RGBAで0～255のデータをColorに変換する
		/// </summary>
		/// <returns>変換後のColor</returns>
		/// <param name="r">R</param>
		/// <param name="g">G</param>
		/// <param name="b">B</param>
		/// <param name="a">A</param>
		public static Color RGBAToColor(int r, int g, int b, int a) {
			// No clamping: inputs outside 0–255 give components outside 0–1.
			float fr = r / 255f;
			float fg = g / 255f;
			float fb = b / 255f;
			float fa = a / 255f;
			return new Color(fr, fg, fb, fa);
		}

		/// <summary>
		/// Color32をHexの文字列にする
		/// </summary>
		/// <returns> 16進数表現 </returns>
		/// <param name="color">Color32</param>
		public static string ColorToHex(Color32 color) {	
			// Emits eight digits, RRGGBBAA. (255,128,0,255) gives "FF8000FF", and HexToColor reads
			// back only the first six.
			string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
			return hex;
		}

	}
}

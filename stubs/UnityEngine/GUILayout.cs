// Stand-in for UnityEngine.GUILayout, the engine's immediate-mode layout: nothing is drawn and no
// pointer reaches it, so buttons stay unpressed and fields give back the text they are handed.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }

		public static void EndArea() { }

		public static void Label(string text, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		public static string TextField(string text, params GUILayoutOption[] options) { return text; }

		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }

		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }

		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }

		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }

		public static void EndVertical() { }

		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
	}
}

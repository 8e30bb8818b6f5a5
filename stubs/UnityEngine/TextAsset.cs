// Stand-in for UnityEngine.TextAsset: a text file's contents.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }

		public string text { get; private set; }
		public byte[] bytes { get; private set; }
	}
}

// Stand-in for Android's Java class android.net.Uri: the text it was parsed from.
namespace android.net
{
	public class Uri
	{
		readonly string text;

		Uri(string text) { this.text = text; }

		public static Uri parse(string text) { return new Uri(text); }
		public override string ToString() { return text; }
		public string toString() { return text; }
	}
}

// Stand-in for Android's Java class android.content.Intent: keeps the action, data, type, package and extras
// that the code sets.
using System.Collections.Generic;

namespace android.content
{
	public class Intent
	{
		public string action;
		public android.net.Uri data;
		public string type;
		public string package;
		public readonly Dictionary<string, string> extras = new Dictionary<string, string>();

		public Intent() { }
		public Intent(string action) { this.action = action; }

		public Intent setAction(string action) { this.action = action; return this; }
		/// <summary>
		/// Android's setData clears any type that setType set, and setType clears the data; this
		/// stub keeps both.
		/// </summary>
		public Intent setData(android.net.Uri data) { this.data = data; return this; }
		public Intent setType(string type) { this.type = type; return this; }
		public Intent setPackage(string package) { this.package = package; return this; }
		public Intent putExtra(string name, string value) { extras[name] = value; return this; }
		public android.net.Uri getData() { return data; }
		public int hashCode() { return GetHashCode(); }
	}
}

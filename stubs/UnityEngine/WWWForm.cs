// Stand-in for UnityEngine.WWWForm: fields encoded as application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data
		{
			get
			{
				if (files.Count > 0) return MultipartData();
				var sb = new StringBuilder();
				foreach (var pair in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WWW.EscapeURL(pair.Key)).Append('=').Append(WWW.EscapeURL(pair.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		// With binary data added the form is sent as multipart/form-data, each field and file a part.
		readonly List<(string field, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();
		readonly string boundary = "----form" + System.Guid.NewGuid().ToString("N");

		/// <summary>
		/// Here a null fileName or mimeType is written into the part as an empty string. Unity
		/// instead fills in a default file name and MIME type.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add((fieldName, contents, fileName, mimeType));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", files.Count > 0 ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" } };
			}
		}

		byte[] MultipartData()
		{
			var body = new System.IO.MemoryStream();
			System.Action<string> write = text => { var b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); };
			foreach (var pair in fields)
				write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value + "\r\n");
			foreach (var file in files)
			{
				write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + file.field + "\"; filename=\"" + file.fileName + "\"\r\nContent-Type: " + file.mimeType + "\r\n\r\n");
				body.Write(file.contents, 0, file.contents.Length);
				write("\r\n");
			}
			write("--" + boundary + "--\r\n");
			return body.ToArray();
		}
	}
}

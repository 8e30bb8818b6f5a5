// Stand-in for the game's web page that a LINE co-op invitation links to (`web/coop_line?room_code=...`, the URL
// that InviteLineHelper shares): in its plainest form it sends the phone on to the app's URL scheme, a redirect to
// `musclegame://joincoop?room_code=...` with the same room_code, passed on as it came (the app reads it), and a page
// whose one link is that URL for a browser that does not follow the redirect.
using System;
using System.Net;
using System.Text;

partial class GameServer
{
	/// <summary>The app's URL scheme host for a co-op invitation (the client's URLSchemeProcessor.CoopLineHostName).</summary>
	const string CoopLineAppUrl = "musclegame://joincoop";

	bool ServeWebPage(string path, HttpListenerRequest request, HttpListenerResponse response)
	{
		if (path != "web/coop_line") return false;
		// The raw query, so that the room code reaches the app exactly as it was shared.
		string query = request.Url.Query.TrimStart('?');
		string roomCode = null;
		foreach (string pair in query.Split('&'))
			if (pair.StartsWith("room_code=", StringComparison.Ordinal)) roomCode = pair.Substring("room_code=".Length);
		byte[] bytes;
		if (string.IsNullOrEmpty(roomCode))
		{
			response.StatusCode = 404;
			bytes = Encoding.UTF8.GetBytes("<html><body>No room code.</body></html>");
		}
		else
		{
			string appUrl = CoopLineAppUrl + "?room_code=" + roomCode;
			response.StatusCode = 302;
			response.RedirectLocation = appUrl;
			bytes = Encoding.UTF8.GetBytes("<html><body><a href=\"" + WebUtility.HtmlEncode(appUrl) + "\">マッスルショットで開く</a></body></html>");
		}
		response.ContentType = "text/html; charset=utf-8";
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
		return true;
	}
}

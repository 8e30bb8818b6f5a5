// Stand-in for the web view plugin's message from a page: a path with an optional query, e.g. "/close?x=1".
public class WebViewMessage
{
	public WebViewMessage(string message)
	{
		rawMessage = message;
		int query = message.IndexOf('?');
		path = query < 0 ? message : message.Substring(0, query);
	}

	public string rawMessage { get; private set; }
	public string path { get; private set; }
	public override string ToString() { return rawMessage; }
}

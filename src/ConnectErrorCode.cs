/// <summary>
/// Error codes that the client gives itself, apart from the server's codes (which are positive).
/// </summary>
public static class ConnectErrorCode
{
	/// <summary>
	/// The server's answer failed a check the client makes on it (a co-op continue token, say).
	/// </summary>
	public const int ApiClientError = -1;
}

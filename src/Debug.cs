/// <summary>
/// Static Debug class in the global namespace whose logging and DrawLine methods all have empty
/// bodies, so calls do nothing. isDebugBuild forwards to UnityEngine.Debug. Unqualified Debug calls
/// in global-namespace code resolve to this class.
/// </summary>
public static class Debug
{

	public static void Log(object message)
	{
	}
	
	public static void Log(object message, object position)
	{
	}
	
	public static void LogWarning(object message)
	{
	}
	
	public static void LogWarning(object message, object position)
	{
	}
	
	public static void LogError(object message)
	{
	}
	
	public static void LogError(object message, object position)
	{
	}
	
	public static void LogException(object message)
	{
	}
	
	public static void LogException(object message, object position)
	{
	}
	
	public static void DrawLine (object message, object arg2, object arg3)
	{
	}
	
	
	public static bool isDebugBuild
	{
		get { return UnityEngine.Debug.isDebugBuild; }
	}
}

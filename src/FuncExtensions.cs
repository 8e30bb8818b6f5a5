using System;

/// <summary>
/// Calls a function only when one is set, and gives the default value otherwise.
/// </summary>
public static class FuncExtensions
{
	public static TResult Call<TResult>(this Func<TResult> func, TResult defaultValue)
	{
		return (func != null) ? func() : defaultValue;
	}
}

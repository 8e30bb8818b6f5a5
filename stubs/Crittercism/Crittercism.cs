// Stand-in for the Crittercism crash-report SDK's Unity class: keeps the breadcrumbs, the user data and the
// handled exceptions it is given so that they can be read back; sends nothing.
using System;
using System.Collections.Generic;

public static class Crittercism
{
	public static readonly List<string> Breadcrumbs = new List<string>();
	public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();
	public static readonly List<Exception> HandledExceptions = new List<Exception>();
	public static string Username { get; private set; }
	public static bool LogUnhandledExceptionAsCrash { get; private set; }

	public static void LeaveBreadcrumb(string breadcrumb) { Breadcrumbs.Add(breadcrumb); }
	public static void LogHandledException(Exception e) { HandledExceptions.Add(e); }
	public static void SetUsername(string username) { Username = username; }
	public static void SetValue(string key, string value) { Values[key] = value; }
	public static void SetLogUnhandledExceptionAsCrash(bool value) { LogUnhandledExceptionAsCrash = value; }
}

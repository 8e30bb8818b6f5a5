/*
 * Supplies a lazily created shared instance whose two access checks both return OK (200). The
 * protected constructor and virtual methods let subclasses supply other results.
 */
using UnityEngine;

public class InAppLinkHelper
{
	public const int OK = 200;
	public const int BadRequest = 400;

	protected InAppLinkHelper ()
	{
	}

	private static InAppLinkHelper _instance = null;
	public static InAppLinkHelper Instance {
		get {
			if (null == _instance) {
				_instance = new InAppLinkHelper ();
			}
			return _instance;
		}
	}

	public virtual int VerifyAccess(string queryParameter)
	{
		return OK;
	}
	
	public virtual int VerifyAccess<T>(string queryParameter)
	{
		return OK;
	}
}

/*
 * Base for sandbox contexts: OnContextSelected asks the SandboxManager found in a parent to make
 * this object the current context.
 */
using UnityEngine;

public class BaseSandboxContext : MonoBehaviour {
	
	[SerializeField]
	protected UISprite buttonSprite;

	private SandboxManager _manager;
	
	void Awake()
	{
		_manager = GetComponentInParent<SandboxManager>();
		// Checked in Awake, since OnContextSelected uses the manager without a check.
		if (_manager == null)
			throw new System.InvalidProgramException("Cannot run without SandboxManager component attached on one of its parent");
	}

	public void OnContextSelected()
	{
		_manager.SetContext(gameObject);
	}
	
	protected virtual void OnContextActivated(){}
	protected virtual void OnContextDeactivated(){}
}

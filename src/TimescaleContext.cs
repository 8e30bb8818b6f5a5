/*
 * Opens the timescale window with real input swapped for a dummy provider; the window's close
 * callback is OnContextDeactivated, which restores the saved provider and requests a smash.
 */
using UnityEngine;

public class TimescaleContext : BaseSandboxContext
{
	[SerializeField]
	private SandboxManager sandboxManager;
	private IInputProvider realInputProvider;

	protected override void OnContextActivated()
	{
		realInputProvider = InputManager.inputProvider;
		InputManager.SetInputProvider(new DummyInputProvider());

		SandboxTimescaleWindowScene.Open(this.OnContextDeactivated);
	}
	
	protected override void OnContextDeactivated()
	{
		InputManager.SetInputProvider(realInputProvider);
		InputManager.ReqSmash();
	}
}

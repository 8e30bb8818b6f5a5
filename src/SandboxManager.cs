/*
 * Keeps at most one sandbox context enabled: choosing a new one disables the previous one, and
 * exiting hides the menu, shows the trigger button and disables the current context.
 */
using UnityEngine;

public class SandboxManager : MonoBehaviour
{
	[SerializeField]
	private GameObject triggerButton;
	[SerializeField]
	private GameObject menuButtons;

	private BaseSandboxContext currentContext;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void OnSandboxTriggerButtonLongPressed()
	{
	}
	
	public void OnExitSandboxModeButtonPressed()
	{
		menuButtons.SetActive(false);
		triggerButton.SetActive(true);
		if (currentContext != null)
			currentContext.enabled = false;
	}

	public void SetContext(GameObject contextObject)
	{
		var sandboxContext = contextObject.GetComponent<BaseSandboxContext>();
		// Objects without a BaseSandboxContext are ignored and the current context stays enabled.
		if(sandboxContext != null)
		{
			if (currentContext != null)
				currentContext.enabled = false;
			sandboxContext.enabled = true;
			currentContext = sandboxContext;
		}
	}
}

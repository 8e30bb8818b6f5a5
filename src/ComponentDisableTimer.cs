using UnityEngine;

/// <summary>
/// Delay on 
/// 1. Check script alive.
/// 2. Disable scripts after few minutes -> compatible with UIStretch
/// 
/// Using this for UIStretch, it's required to initial size computing and always doing maintains relate with aspect ratio
/// 
/// There's can be case of seems to get the script warning message
///  - `GameObject` has been destroyed but you are still trying to access it. Your script should either check if it is null or you should not destroy the object.
///  - remember, Lazybones, no need to worry about it  
/// </summary>
public class ComponentDisableTimer : MonoBehaviour {
	public UnityEngine.MonoBehaviour TargetComponent;
	public float DelayTime = 1;

	private float timeRemaining;

	void Awake () {
		this.timeRemaining = this.DelayTime;
	}	

	// Update is called once per frame
	void Update () {
		this.timeRemaining -= Time.deltaTime;
		// Turns off the target and then this timer after DelayTime seconds; Awake sets the time
		// only once, so re-enabling this component turns the target off on the next Update.
		if (this.timeRemaining <= 0) {
			// A null or destroyed target throws here.
			this.TargetComponent.enabled = false; 
			this.enabled = false; 
		}
	}
}

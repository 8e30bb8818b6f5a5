/*
 * Debug switch for slow motion: while on, Update forces Time.timeScale to 0.2 every frame; turning
 * it off restores 1.
 */
using UnityEngine;

public class TimeScaleDebugManager : MonoBehaviour {

    public static TimeScaleDebugManager instance {
        get {
            return SingletonComponentContainer.GetInstance<TimeScaleDebugManager>();
        }
    }

    public bool isSlowMode { get; private set; }

    public void ToggleSlowMode() {
        isSlowMode = !isSlowMode;

        if (!isSlowMode) {
            Time.timeScale = 1f;
        }
    }

    public void Awake()
    {
        isSlowMode = false;
    }

    /// <summary>
    /// Reasserted each frame, so other code changing timeScale is overridden while slow mode is on.
    /// </summary>
    public void Update()
    {
        if(isSlowMode)
        {
            Time.timeScale = 0.2f;
        }
    }

}

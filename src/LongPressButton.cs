/*
 * Repeats an action while the attached button is held: after a start delay, actionHoldPress runs
 * at most once every intervalAction seconds until release or Reset.
 */
using UnityEngine;

/// <summary>
/// 長押し
/// </summary>
[RequireComponent(typeof(UIButton))]
public class LongPressButton : MonoBehaviour
{
    public bool pressed { get; private set; }

    [SerializeField]
    private EventDelegate actionHoldPress;

    [SerializeField]
    private float intervalAction = 0.2f;

    [SerializeField]
    private float initialInterval = 0.5f;

    private void Awake()
    {
        this.pressed = false;
    }

    float nextTime = 0;
	private void Update()
	{
        initialInterval -= Time.deltaTime;

        if (this.pressed && initialInterval < 0 && nextTime < Time.realtimeSinceStartup)
        {
            nextTime = Time.realtimeSinceStartup + intervalAction;

            if (actionHoldPress != null)
            {
                actionHoldPress.Execute();
            }
        }	
	}

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Each press restarts the delay at 0.5 seconds, whatever initialInterval was
            // serialized as.
            this.initialInterval = 0.5f;
        }
            
        this.pressed = pressed;
    }

    //検知しちゃうくんを状態リセット
    public void Reset()
    {
        this.pressed = false;
    }
}

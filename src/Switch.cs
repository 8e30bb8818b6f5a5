/*
 * A two-state toggle. OnClickButton flips isOn, whose setter calls onValueChanged and tweens
 * progress toward 0 or 1. SetIsOn sets the state and jumps progress with neither callback nor
 * animation. The progress setter places the thumb between the off and on background labels and
 * cross-fades the thumb's off and on labels.
 */
using Beltelio.Scene;
using UnityEngine;
using Holoville.HOTween;
public class Switch : BaseScript
{
    [SerializeField]
    private UILabel bgOffLable;
    [SerializeField]
    private UILabel bgOnLable;
    [SerializeField]
    private GameObject thumbObj;
    [SerializeField]
    private UILabel thumbOffLable;
    [SerializeField]
    private UILabel thumbOnLable;

    public System.Action<Switch> onValueChanged;

    private bool _isOn;
    public bool isOn
    {
        get
        {
            return _isOn;
        }
        private set
        {
            _isOn = value;

            onValueChanged.Call(this);
            StartToggleAnimation();
        }
    }

    public void SetIsOn(bool isOn)
    {
        this._isOn = isOn;
        this.progress = this._isOn ? 1f : 0f;
    }

    private void StartToggleAnimation()
    {
        var to = isOn ? 1f : 0f;
        // Duration scales with the distance left: a full flip takes 0.2 seconds, and reversing
        // from progress 0.5 takes 0.1. Killing the running tween first stops two tweens from
        // driving progress at once.
        var duration = 0.2f * Mathf.Abs(to - progress);
        HOTween.Kill(this);
        var tweenParms = new TweenParms()
            .Prop("progress", to)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(this, duration, tweenParms);
    }

    private float _progress;
    public float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = value;
            var lblStart = bgOffLable.transform.localPosition;
            var lblEnd = bgOnLable.transform.localPosition;

            var diff = lblEnd - lblStart;
            var labelPostion = lblStart + diff * _progress;
            thumbObj.transform.localPosition = labelPostion;
            thumbOffLable.alpha = 1f - _progress;
            thumbOnLable.alpha = _progress;
        }
    }

    public void OnClickButton()
    {
        isOn = !isOn;
    }
}

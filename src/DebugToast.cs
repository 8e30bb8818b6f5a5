/*
 * Shows a short on-screen message that fades in over 0.5 seconds, stays for 3 seconds, fades out
 * over 0.5 seconds and then destroys itself. Over the whole 4 seconds it also rises 30 units.
 * Awake keeps it invisible until StartAnimation runs.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class DebugToast : BaseScript
{
    [SerializeField] private UILabel textLabel;

    public UIWidget widget { get { return gameObject.SafeGetComponent<UIWidget>(); } }

    public override void Awake()
    {
        base.Awake();
        widget.alpha = 0.0f;
    }

    public void SetMessage(string message)
    {
        textLabel.text = message;
    }

    public void StartAnimation()
    {
        widget.alpha = 0.0f;

        var sequence = new Sequence();
        //一定時間表示を行なって
        sequence.Append(HOTween.To(widget, 0.5f, new TweenParms().Prop("alpha", 1.0f)));
        sequence.AppendInterval(3.0f);
        //フェードアウト後削除する
        sequence.Append(HOTween.To(widget, 0.5f, new TweenParms().Prop("alpha", 0.0f)));
        sequence.AppendCallback(() => Destroy(gameObject));
        //移動も同時に行う
        sequence.Insert(0.0f, HOTween.To(transform, sequence.duration, new TweenParms().Prop("localPosition", transform.localPosition + Vector3.up * 30)));
        sequence.Play();
    }
}

/*
 * Label that scrolls its text when it is wider than its clipping panel. Start sets the clipping
 * mode. GetSequence kills any earlier sequence before building a new one, which the caller then
 * plays. Stop kills the sequence and puts the label back at the origin, and destruction also kills
 * it.
 */
using UnityEngine;
using Holoville.HOTween;

// アニメーション付きラベル
public class SlideAbleLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    public string text
    {
        get { return label.text; }
        set { label.text = value; }
    }

    [SerializeField]
    private UIPanel panel;

    private bool isNeedToSlide // アニメーションが必要か
    {
        // Sliding is needed only when the label's local width exceeds the panel width.
        get{ return panel.width < label.localSize.x; }
    }
    
    private Sequence seq;

    // Use this for initialization
    void Start()
    {
        SetClip();
    }

    void OnDestroy()
    {
        KillSequence();
    }

    // シーケンスを停止して破棄
    private void KillSequence()
    {
        if (seq != null) { HOTween.Kill(seq); seq = null; }
    }

    // シーケンスを取得
    public Sequence GetSequence()
    {
        KillSequence();

        if (panel == null || label == null)
        {
            // The earlier sequence was already killed here, so a caller gets null and nothing to
            // play.
            return null;
        }

        if (isNeedToSlide)
        {
            panel.clipping = UIDrawCall.Clipping.SoftClip;

            seq = new Sequence();
            // Slides the width plus 15 units at 40 units per second, so a width of 185 gives 200
            // units over 5 seconds.
            float slideLength   = label.width + 15;
            float slideDuration = slideLength / 40;

            // Snap to the origin, hold for 1.5 seconds, slide left off the panel, jump to x 640,
            // then glide back to the origin over 0.4 seconds.
            seq.Append(HOTween.To(label.transform, 0f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear)));
            seq.AppendInterval(1.5f);
            seq.Append(HOTween.To(label.transform, slideDuration, new TweenParms().Prop("localPosition", Vector3.left * slideLength).Ease(EaseType.Linear)));
            seq.Append(HOTween.To(label.transform, 0f, new TweenParms().Prop("localPosition", Vector3.right * 640).Ease(EaseType.Linear)));
            seq.Append(HOTween.To(label.transform, 0.4f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear)));
        }
        else
        {
            // Text that fits is not clipped, and seq stays null after the kill above, so null is
            // returned.
            panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        }

        return seq;
    }

    // クリップを設定
    public void SetClip()
    {
        if (isNeedToSlide)
        {
            panel.clipping = UIDrawCall.Clipping.SoftClip;
        }
        else
        {
            panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        }
    }

    // シーケンスを停止して、位置も元に戻す
    public void Stop()
    {
        KillSequence();
        label.transform.localPosition = Vector3.zero;
    }
}

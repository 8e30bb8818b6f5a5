/// <summary>
/// Plays a sound, then fades the label in while sliding it down from 30 units above its origin to
/// the origin. It holds, then fades the label out while sliding it to 30 units below. The coroutine
/// ends when the tween sequence completes.
/// </summary>
public class BoostResultLowLabel : BoostResultLabel
{
    public override System.Collections.IEnumerator StartAnimation()
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_146);
        labelSprite.transform.localPosition = UnityEngine.Vector3.up * 30;
        Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();
        seq.Append(Holoville.HOTween.HOTween.To(labelSprite, 0.15f, new Holoville.HOTween.TweenParms().Prop("alpha", 1.0f)));
        seq.Insert(0, Holoville.HOTween.HOTween.To(labelSprite.transform, 0.15f, new Holoville.HOTween.TweenParms().Prop("localPosition", UnityEngine.Vector3.zero).Ease(Holoville.HOTween.EaseType.Linear)));
        // The timing is 0.15 s in, a 0.8 s hold, and 0.15 s out, so the fade-out starts at 0.95 s.
        seq.AppendInterval(0.8f);
        seq.Append(Holoville.HOTween.HOTween.To(labelSprite, 0.15f, new Holoville.HOTween.TweenParms().Prop("alpha", 0.0f)));
        // The downward slide starts at 0.92 s, slightly before the fade-out.
        seq.Insert(0.92f, Holoville.HOTween.HOTween.To(labelSprite.transform, 0.15f, new Holoville.HOTween.TweenParms().Prop("localPosition", UnityEngine.Vector3.down * 30).Ease(Holoville.HOTween.EaseType.Linear)));
        seq.Play();
        yield return StartCoroutine(seq.WaitForCompletion());
    }
}

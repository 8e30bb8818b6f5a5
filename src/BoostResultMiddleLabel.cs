/// <summary>
/// Plays a sound, then fades the label in while shrinking it from 1.5 times its size to normal. It
/// holds, then fades the label out while growing it back to 1.5 times. The coroutine ends when the
/// sequence completes.
/// </summary>
public class BoostResultMiddleLabel : BoostResultLabel
{
    public override System.Collections.IEnumerator StartAnimation()
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_147);
        labelSprite.transform.localScale = UnityEngine.Vector3.one * 1.5f;
        Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();
        seq.Append(Holoville.HOTween.HOTween.To(labelSprite, 0.15f, new Holoville.HOTween.TweenParms().Prop("alpha", 1.0f)));
        seq.Insert(0, Holoville.HOTween.HOTween.To(labelSprite.transform, 0.15f, new Holoville.HOTween.TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(Holoville.HOTween.EaseType.Linear)));
        seq.AppendInterval(0.8f);
        seq.Append(Holoville.HOTween.HOTween.To(labelSprite, 0.15f, new Holoville.HOTween.TweenParms().Prop("alpha", 0.0f)));
        // The scale-up starts at 0.92 s, just before the fade-out, which begins at 0.95 s.
        seq.Insert(0.92f, Holoville.HOTween.HOTween.To(labelSprite.transform, 0.15f, new Holoville.HOTween.TweenParms().Prop("localScale", UnityEngine.Vector3.one * 1.5f).Ease(Holoville.HOTween.EaseType.Linear)));
        seq.Play();
        yield return StartCoroutine(seq.WaitForCompletion());
    }
}

/*
 * Plays a two-sprite hit flash, each sprite turned to a random angle. The first sprite starts full
 * size and opaque, grows to 1.5 over 2 s and fades out from 0.5 s on. The second grows from zero,
 * fades in over the first 0.5 s and fades out from 1.4 s. Play resets both sprites through Init
 * and then waits the effect's length, adjusted for timeScale.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class ElkHornTempestHitEffect : MonoBehaviour
{
    [SerializeField]
    private UISprite hitEffect1;

    [SerializeField]
    private UISprite hitEffect2;

    public void Init()
    {
        this.hitEffect1.alpha = 1f;
        this.hitEffect2.alpha = 0f;
        this.hitEffect1.transform.localScale = Vector3.one;
        this.hitEffect2.transform.localScale = Vector3.zero;
        this.hitEffect1.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
        this.hitEffect2.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
    }

    public IEnumerator Play(float timeScale = 1f)
    {
        this.Init();
        
        var main = new Sequence(new SequenceParms().TimeScale(timeScale));
        
        var hit1 = new Sequence();
        hit1.Append(HOTween.To(this.hitEffect1.transform, 2, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f))));
        hit1.Insert(0.5f, HOTween.To(this.hitEffect1, 1.5f, new TweenParms().Prop("alpha", 0f)));
        hit1.Play();
        
        var hit2 = new Sequence();
        hit2.Append(HOTween.To(this.hitEffect2.transform, 2, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f))));
        hit2.Insert(0f, HOTween.To(this.hitEffect2, 0.5f, new TweenParms().Prop("alpha", 1f)));
        hit2.Insert(1.4f, HOTween.To(this.hitEffect2, 0.5f, new TweenParms().Prop("alpha", 0f)));
        
        main.AppendInterval(2f);
        main.Insert(0f, hit1);
        main.Insert(0f, hit2);
        main.Play();
        // The wait is divided by timeScale to match the sped-up main sequence; a timeScale of 2
        // waits 1 s.
        yield return this.WaitForFixedSeconds(2f / timeScale);
    }
}

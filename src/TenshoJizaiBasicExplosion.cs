/*
 * Plays a two-ring explosion. Explode resets both rings to hidden and zero scale, waits an
 * optional delay, plays a sound, turns on the fire particles and grows each ring to maxScale, the
 * second ring 0.15 s after the first. WearOff fades both rings out over 0.2 s, and
 * OneActionExplosion chains the two when wearOffImmediately is set. Subclasses can override
 * Explode, WearOff and their coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class TenshoJizaiBasicExplosion : Beltelio.Scene.BaseScript
{
    [SerializeField]
    protected bool startOnEnable;  // OnEnableで爆発するか
    [SerializeField]
    protected bool wearOffImmediately; // 爆発直後に消えるかどうか　OnEnableで飛ばす場合はtrueが無難
    
    [SerializeField]
    protected ColorObject mainExplosion1;
    
    [SerializeField]
    protected ColorObject mainExplosion2;
    
    [SerializeField]
    protected ParticleSystem fireEffect;

    [SerializeField]
    protected float maxScale = 8.4f;  // 最大まで広がった時のスケール
    // 爆発しきった時に252pxになるようなスケール
    // 爆発ぬるかった場合に調整する。

    [SerializeField]
    protected float explosionTime = 0.30f;

    public override void OnEnable()
    {
        base.OnEnable();

        // With startOnEnable set, every enable runs the full explosion, including WearOff if
        // wearOffImmediately is also set.
        if (startOnEnable)
        {
            OneActionExplosion();
        }
    }

    #region Init関数
    public override void Init()
    {
        base.Init();

        mainExplosion1.alpha = 0.0f;
        mainExplosion1.gameObject.SetActive(false);
        mainExplosion1.transform.localScale = new Vector3(0f, 0f, 1f);

        mainExplosion2.alpha = 0.0f;
        mainExplosion2.gameObject.SetActive(false);
        mainExplosion2.transform.localScale = new Vector3(0f, 0f, 1f);

        fireEffect.Stop();
        fireEffect.gameObject.SetActive(false);
    }
    #endregion

    public virtual Coroutine Explode(float _delay = 0f)
    {
        // Resetting first means each call starts from hidden rings at zero scale.
        Init();
        return StartCoroutine(Explode_Inner(_delay));
    }
    protected virtual IEnumerator Explode_Inner(float _delay)
    {
        if (_delay > 0f)
        {
            yield return this.WaitForFixedSeconds(_delay);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);

        fireEffect.gameObject.SetActive(true);

        mainExplosion1.gameObject.SetActive(true);
        mainExplosion1.alpha = 1.0f;
        HOTween.To(mainExplosion1.transform, explosionTime,
                   new TweenParms().Prop("localScale", Vector3.one * maxScale).Ease(EaseType.EaseOutQuart));
        yield return new WaitForSeconds(0.15f);
        mainExplosion2.gameObject.SetActive(true);
        mainExplosion2.alpha = 1.0f;
        HOTween.To(mainExplosion2.transform, explosionTime,
                   new TweenParms().Prop("localScale", Vector3.one * maxScale).Ease(EaseType.EaseOutQuart));
        // The coroutine ends 0.25 s after the delay. At the default explosionTime of 0.30, the
        // second ring's tween still has 0.2 s left to run.
        yield return new WaitForSeconds(0.1f);
    }

    public virtual Coroutine WearOff()
    {
        return StartCoroutine(WearOff_Inner());
    }
    protected virtual IEnumerator WearOff_Inner()
    {
        // Only the rings fade; the fire particles are left as they are.
        mainExplosion1.ChangeAlpha(0f, 0.2f);
        mainExplosion2.ChangeAlpha(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    public Coroutine OneActionExplosion()
    {
        return StartCoroutine(OneActionExplosion_Inner());
    }
    protected IEnumerator OneActionExplosion_Inner()
    {
        yield return Explode();
        if (wearOffImmediately)
        {
            yield return WearOff();
        }
    }
}

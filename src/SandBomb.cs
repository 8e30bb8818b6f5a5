/*
 * Plays a reusable two-part sand explosion. Explode resets both bomb sprites, grows and fades the
 * first, then starts the second after a delay. It reports itself reusable again once both have
 * finished. A call made while one is running ends after a fixed update without restarting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using NORVIRIX;

public class SandBomb : BaseScript, IReusableObject
{
    [SerializeField] private Transform bomb1;
    [SerializeField] private Transform bomb2;
    [SerializeField] private float singleExplodeTime;
    [SerializeField] private float singleFadeTime;
    [SerializeField] private float delayBeforeSecondExplode;
    
    private bool _isInAnimation;
    /// <summary>
    /// True only while no explosion is playing.
    /// </summary>
    public bool isReusable {
        get { return !this._isInAnimation; }
    }

    private ColorObject BombColor1
    {
        get { return this.bomb1.gameObject.SafeGetComponent<ColorObject>(); }
    }

    private ColorObject BombColor2
    {
        get { return this.bomb2.gameObject.SafeGetComponent<ColorObject>(); }
    }

    public override void Init() {
        base.Init();

        float dir = Random.Range(0f, 360f);
        this.bomb1.localScale = Vector3.zero;
        this.bomb1.localRotation = Quaternion.AngleAxis(dir, Vector3.forward);
        this.BombColor1.alpha = 1;
        this.bomb2.localScale = Vector3.zero;
        // The second bomb's rotation lies within 30 degrees either side of the first's.
        this.bomb2.localRotation = Quaternion.AngleAxis(dir + Random.Range(-30f, 30f), Vector3.forward);
        this.BombColor2.alpha = 1;

        this._isInAnimation = false;
    }
    
    public Coroutine Explode() {
        return StartCoroutine(Explode_Inner());
    }
    private IEnumerator Explode_Inner() {
        if (this._isInAnimation) {
            // ２重で呼ばれたら処理を抜ける
            yield return new WaitForFixedUpdate();
            yield break;
        }

        // Init clears _isInAnimation, so the flag must be set after it.
        Init();
        this._isInAnimation = true;

        yield return new WaitForFixedUpdate();

        List<Coroutine> explCo = new List<Coroutine>();

        explCo.Add(StartCoroutine(this.SingleExplosion(this.bomb1)));
        yield return this.WaitForFixedSeconds(this.delayBeforeSecondExplode);
        explCo.Add(StartCoroutine(this.SingleExplosion(this.bomb2)));
        // Waits for both single explosions, so the flag clears only after the later one ends.
        yield return this.WaitForCoroutineGroup(explCo);

        this._isInAnimation = false;
    }

    private IEnumerator SingleExplosion(Transform _bomb) {
        ColorObject _bombColor = _bomb.gameObject.SafeGetComponent<ColorObject>();
        StartCoroutine(Fade.FloatFade((_t) => {
            var scale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
            _bomb.localScale = scale;
        }, singleExplodeTime));
        // The fade is timed to end with the growth. With 0.6 s and 0.2 s, growth runs from 0 to
        // 0.6 s and the fade from 0.4 to 0.6 s.
        yield return this.WaitForFixedSeconds(singleExplodeTime - singleFadeTime);
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            var _a = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
            _bombColor.alpha = _a;
        }, singleFadeTime));
    }
}

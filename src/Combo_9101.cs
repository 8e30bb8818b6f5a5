/*
 * Plays a spin combo effect on an iron ball and a spin effect object, with all timings set in the
 * inspector. AnimStart reapplies scales, resets rotation, sets isPlaying and starts
 * CoPlayAnimation. CoPlayAnimation fades the ball in, then spins the effect object and the ball at
 * the same time on separate FloatFade timelines, each starting its own fade-out once its progress
 * passes a threshold. The sequence waits only for the ball's spin and a final pause before
 * clearing isPlaying, so the spin effect's timeline may still be running afterward. OnEnable hides
 * the ball until AnimStart is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Combo_9101 : MonoBehaviour {

    /// <summary>
    /// Alpha range used by CoFadeIn and CoFadeOut.
    /// </summary>
    private const float COLOR_ALPHA_MIN = 0.0f;
    private const float COLOR_ALPHA_MAX = 1.0f;

    [SerializeField]
    private float AngleRotAntenaStart;
    [SerializeField]
    private float AngleRotAntenaStartFinish;
    [SerializeField]
    private float AngleRotSpinStart;

    [SerializeField]
    private float TimeRotSpinEffect         = 1.1f;
    [SerializeField]
    private float TimeRotAntena             = 1.1f;
    [SerializeField]
    private float TimeRotAntenaFinish        = 1.1f;
    [SerializeField]
    private NikuEase.EASING easingTypeRotAntena = NikuEase.EASING.Linear;
    [SerializeField]
    private NikuEase.EASING easingTypeRotSpin   = NikuEase.EASING.Linear;
    [SerializeField]
    private NikuEase.EASING easingTypeRotAntenaFinish = NikuEase.EASING.Linear;

    /// <summary>
    /// Spin end angles in degrees. From a start of 0, 1080 gives the ball three full turns and 1120
    /// gives the effect a little more than three.
    /// </summary>
    [SerializeField]
    private float AngleRotAntenaEnd         = 1080.0f;
    [SerializeField]
    private float AngleRotAntenaEndFinish   = -20.0f;
    [SerializeField]
    private float AngleRotSpinEnd  = 1120.0f;

    [SerializeField]
    private Vector3 scaleAntena;
    [SerializeField]
    private Vector3 scaleSpin;

    [SerializeField]
    private float TimeWaitActionReady   = 0.1f;
    [SerializeField]
    private float TimeWaitActionFinish   = 0.1f;
    [SerializeField]
    private float OffsetRotShakeLength = 1.0f;

    /// <summary>
    /// These two fade-out start points are compared with the same _t the callbacks use as the Lerp
    /// parameter. So 0.8 means 80% of the way through that spin, not 0.8 s.
    /// </summary>
    [SerializeField]
    private float TimeLateFadeOutSpin    = 0.8f;
    [SerializeField]
    private float TimeLateFadeOutAntena     = 0.8f;
    [SerializeField]
    private float TimeLateFadeInSpin      = 0.0f;
    [SerializeField]
    private float TimeFadeInSpin        = 1.0f;
    [SerializeField]
    private float TimeFadeOutSpin      = 1.0f;
    [SerializeField]
    private float TimeFadeOutAntena    = 1.0f;


    [SerializeField]
    private GameObject ironBall;
    [SerializeField]
    private GameObject objSpinEffect;

    private ColorObject colorObjectAntena;
    private ColorObject colorObjectSpin;

    public bool isPlaying = false;

    private void Awake()
    {
    }

	// Use this for initialization
	void Start () {
        // Caches the ColorObjects. AnimStart calls Setup again, so scale and rotation are reset on
        // every play.
        Setup();
	}
    public void OnEnable()
    {
        ironBall.SetActive(false);
    }

    private void Setup()
    {
        colorObjectAntena = ironBall.GetComponent<ColorObject>();
        colorObjectSpin = objSpinEffect.GetComponent<ColorObject>();
        objSpinEffect.transform.localScale = this.scaleSpin;
        ironBall.transform.localScale = this.scaleAntena;
        ironBall.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void AnimStart()
    {
        Setup();
        this.isPlaying = true;
        ironBall.SetActive(true);
        StartCoroutine(this.CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        // The ball is already active at this point. It fades in over TimeWaitActionReady before
        // the sound and the spins start.
        yield return StartCoroutine( this.CoFadeIn(colorObjectAntena, TimeWaitActionReady, NikuEase.EASING.Linear) );
        Vector3 rotInitPos = ironBall.transform.localPosition;

        //Sound
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);

        // Captured by the callback so the fade-out coroutine starts once, on the first frame _t
        // reaches the threshold, instead of on every later frame.
        bool fadeOutFlag = true;

        objSpinEffect.SetActive(true);
        // Neither this fade-in nor the spin below is awaited; both run alongside the ball's spin.
        StartCoroutine( CoFadeIn(colorObjectSpin, TimeFadeInSpin, NikuEase.EASING.Linear) );
        StartCoroutine( NORVIRIX.Fade.FloatFade(delegate(float _t)
            {
                float _angleZ = NikuEase.Lerp( AngleRotSpinStart, AngleRotSpinEnd, _t, this.easingTypeRotSpin );
                objSpinEffect.transform.localRotation = Quaternion.Euler(0, 0, _angleZ);
                if (fadeOutFlag && (_t >= TimeLateFadeOutSpin))
                {
                    float timeStep = Mathf.Lerp(0.0f, TimeRotSpinEffect, _t);
                    float _timeFadeOut = TimeRotSpinEffect - timeStep;
                    StartCoroutine( CoFadeOut(colorObjectSpin, TimeFadeOutSpin, NikuEase.EASING.Linear) );
                    fadeOutFlag = false;
                }
            }, this.TimeRotSpinEffect)
        );

        bool fadeOutFlagAntena = true;
        // Only this spin is awaited, so TimeRotAntena, not TimeRotSpinEffect, decides when the
        // sequence ends.
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            float _angleZ = NikuEase.Lerp(AngleRotAntenaStart, AngleRotAntenaEnd, _t, easingTypeRotAntena);
            ironBall.transform.localRotation = Quaternion.Euler(0, 0, _angleZ);
            float _rotZ = Mathf.Repeat(_angleZ, 360.0f);
            float _cosTheta = Mathf.Cos(_rotZ * Mathf.Deg2Rad);
            float _sinTheta = Mathf.Sin(_rotZ * Mathf.Deg2Rad);
            Vector3 _pos = new Vector3((OffsetRotShakeLength * _cosTheta), OffsetRotShakeLength * _sinTheta, 0.0f);

            if (fadeOutFlagAntena && (_t >= TimeLateFadeOutAntena))
            {
                StartCoroutine( CoFadeOut(colorObjectAntena, TimeFadeOutAntena, NikuEase.EASING.Linear) );
                fadeOutFlagAntena = false;
            }
        }, this.TimeRotAntena));

        // isPlaying stays true for TimeWaitActionFinish after the ball's spin ends.
        yield return new WaitForSeconds(this.TimeWaitActionFinish);

        this.isPlaying = false;
    }

    /// <summary>
    /// Ramps alpha from 0 to 1 over TimeFade seconds with the given easing. CoFadeOut does the same
    /// with the ends swapped.
    /// </summary>
    private IEnumerator CoFadeIn(ColorObject colorObject, float TimeFade, NikuEase.EASING easingType)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            float _alpha = NikuEase.Lerp(COLOR_ALPHA_MIN, COLOR_ALPHA_MAX, _t, easingType);
            colorObject.alpha = _alpha;
        }, TimeFade));
    }
    private IEnumerator CoFadeOut(ColorObject colorObject, float TimeFade, NikuEase.EASING easingType)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            float _alpha = NikuEase.Lerp(COLOR_ALPHA_MAX, COLOR_ALPHA_MIN, _t, easingType);
            colorObject.alpha = _alpha;
        }, TimeFade));
    }

}

/*
 * Extends the basic explosion with a shockwave, a white flash and two sets of smaller explosions.
 * Init hides the shockwave and flash, spreads the sub explosions evenly around a circle near
 * mainExplosionRadius, and scatters the med explosions randomly between half and three quarters of
 * that radius. Explode starts the base explosion and the shockwave, fires the sub explosions with
 * shuffled staggered delays and the med explosions in order, schedules the flash near the end, and
 * returns a wait that covers the whole sequence. WearOff hides everything and fades the flash out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class TenshoJizaiMainExplosion : TenshoJizaiBasicExplosion {
    [SerializeField]
    protected float mainExplosionRadius;
    [SerializeField]
    protected float subExplosionRadius;
    [SerializeField]
    protected ColorObject shockwave;
    [SerializeField]
    protected ColorObject whiteOut;
    [SerializeField]
    protected float delayBetweenSubExplosion = 0.1f;
    [SerializeField]
    protected float delayBetweenMedExplosion = 0.05f;
    [SerializeField]
    protected List<TenshoJizaiBasicExplosion> subExplosions;
    [SerializeField]
    protected List<TenshoJizaiBasicExplosion> medExplosions;
    
    public float ExplosionWaitTime { get; set; }

    public override void Init() {
        base.Init();
        
        shockwave.alpha = 0f;
        shockwave.gameObject.SetActive(false);
        shockwave.transform.localScale = new Vector3(0f, 0f, 1f);
        
        whiteOut.alpha = 0f;
        whiteOut.gameObject.SetActive(false);
        
        float _angle = UnityEngine.Random.Range(0f, 360f);
        // With four sub explosions the step is 90 degrees, so they sit at 90, 180, 270 and 360
        // past a random start; an empty list gives a step of 0 and the loop does nothing.
        float _anglePer = (subExplosions.Count > 0) ? (360f / subExplosions.Count) : 0f;
        
        foreach (var _exp in subExplosions) {
            float _z = UnityEngine.Random.Range(-180f, 180f);
            
            _angle += _anglePer;
            
            // The distance varies by up to half of subExplosionRadius either way around
            // mainExplosionRadius.
            float _dst = mainExplosionRadius + 0.5f * UnityEngine.Random.Range(-subExplosionRadius, subExplosionRadius);
            
            _exp.transform.localPosition = Vector3.up.GetZRotated(_angle) * _dst;
            _exp.transform.localRotation = Quaternion.AngleAxis(_z, Vector3.forward);
        }
        
        
        foreach (var _exp in medExplosions) {
            float _z = UnityEngine.Random.Range(0f, 360f);
            // Here _angle is only a fresh random angle for each med explosion and no longer
            // follows the even spacing above.
            _angle = UnityEngine.Random.Range(0f, 360f);
            
            float _dst = UnityEngine.Random.Range(mainExplosionRadius * 0.5f, mainExplosionRadius * 0.75f);
            
            _exp.transform.localPosition = Vector3.up.GetZRotated(_angle) * _dst;
            _exp.transform.localRotation = Quaternion.AngleAxis(_z, Vector3.forward);
        }
    }
    
    public Coroutine StartShockwave() {
        return StartCoroutine(StartShockwave_Inner());
    }
    
    protected IEnumerator StartShockwave_Inner() {
        shockwave.gameObject.SetActive(true);
        shockwave.alpha = 1f;
        // maxScale comes from the base class; the shockwave grows from zero to twice that scale
        // over 1 with a quad ease-out.
        HOTween.To(shockwave.transform, 1f, new TweenParms().Prop("localScale", Vector3.one * maxScale * 2f).Ease(EaseType.EaseOutQuad));
        shockwave.ChangeAlpha(0f, 1f, null);
        
        yield return new WaitForSeconds(0.1f);
    }
    
    public Coroutine WhiteOut(float _delay) {
        return StartCoroutine(WhiteOut_Inner(_delay));
    }
    
    protected IEnumerator WhiteOut_Inner(float _delay) {
        yield return this.WaitForFixedSeconds(_delay);
        whiteOut.gameObject.SetActive(true);
        whiteOut.ChangeAlpha(1f, 0.6f, null);
        
        yield return this.WaitForFixedSeconds(0.6f);
    }
    
    public Coroutine WhiteFadeOut(float _delay = 0f) {
        return StartCoroutine(WhiteFadeOut_Inner(_delay));
    }
    
    protected IEnumerator WhiteFadeOut_Inner(float _delay) {
        whiteOut.ChangeAlpha(0f, 0.5f, null);
        
        yield return this.WaitForFixedSeconds(0.5f);
        
        whiteOut.gameObject.SetActive(false);          
    }
    
    public override Coroutine Explode(float _delay = 0f) {
        base.Explode(_delay);
        
        StartShockwave();
        
        // Example: delay 0, a step of 0.1 and three sub explosions give delays 0.1, 0.2 and 0.3,
        // and _mySubDelay ends at 0.4.
        float _mySubDelay = _delay + delayBetweenSubExplosion;
        List<float> _delayList = new List<float>();
        
        foreach (var _exp in subExplosions) {
            _delayList.Add(_mySubDelay);
            _mySubDelay += delayBetweenSubExplosion;
        }
        
        float _subAllDelay = _mySubDelay;
        
        // Shuffling changes only which explosion gets which delay, so the set of delays and the
        // end time stay the same.
        _delayList.Shuffle();
        
        int _count = 0;
        foreach (var _exp in subExplosions) {
            _exp.Explode(_delayList[_count++]);
        }
    
    
        
        float _myMedDelay = _delay + delayBetweenMedExplosion;
        
        foreach (var _exp in medExplosions) {
            _exp.Explode(_myMedDelay);
            _myMedDelay += delayBetweenMedExplosion;
        }
        
        // In the example above the flash starts at 0.2 and ExplosionWaitTime is 0.4 + 0.3 = 0.7.
        WhiteOut(_subAllDelay - 0.2f);
        
        ExplosionWaitTime = _subAllDelay + 0.3f;
        //ここで各爆発の全部の時間入ったー
        
        return this.WaitForFixedSeconds(ExplosionWaitTime);
    }
    
    public override Coroutine WearOff() {
        
        // The shockwave vanishes at once; the returned coroutine ends when the white flash has
        // faded out and been deactivated.
        shockwave.alpha = 0f;
        shockwave.gameObject.SetActive(false);
        
        base.WearOff();
        
        foreach (var _exp in subExplosions) {
            _exp.WearOff();
        }  
        
        foreach (var _exp in medExplosions) {
            _exp.WearOff();
        } 
        
        
        return WhiteFadeOut(0.3f);
    }
}

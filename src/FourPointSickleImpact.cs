/*
 * Plays a four-hit impact animation around a character. Before the forward animation runs, the
 * caller supplies the parent character, a start sound, a per-hit callback and world coordinates
 * through the setters. The coroutine then walks the first HitNumber coordinates. For each one it
 * converts the coordinate to an offset from the parent, places and starts the matching hit-impact
 * and shock-wave objects, and waits 0.08 s before the next hit. Reset and skip both reset every
 * child animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FourPointSickleImpact : AbstractAnimatedObject
{
    #region Public Members

    /// <summary>
    /// The coroutine indexes shuffledCoordinates, hitImpactList and shockWaveList from 0 to 3, so
    /// each list must hold at least four entries.
    /// </summary>
    public const int HitNumber = 4; // Max Number

    #endregion

    #region Constructors

    #endregion

    #region Unity Callbacks

    #endregion

    #region Public Methods

    public void SetParentStatus( ChrStatus _parentStatus )
    {
        parentStatus = _parentStatus;
    }

    public void SetFirstAnimationSound( Action _action )
    {
        firstAnimationSound = _action;
    }

    public void SetHitEffectAction( Action<Vector2> _action )
    {
        hitEffectAction = _action;
    }

    public void SetImpactCoordinates( List<Vector2> _coordinates )
    {
        shuffledCoordinates = _coordinates;
    }

    public void SetRcvList( List<ChrStatus> _rcvStatus )
    {
        rcvStatusList = _rcvStatus;
    }

    #endregion

    #region Protected, Internal Methods

    #endregion

    #region Private Methods

    private Vector2 GetRelativePosition( Vector2 _worldPos )
    {
        var diff = _worldPos - parentStatus.nowpos2;
        // Example: a coordinate 10 units right of the parent, with a character size of 0.56, gives
        // 10 × 2.5510204 × 1 ≈ 25.5 local units on X.
        return diff * WorldToLocalMultiplier * BodyReverseScaleAdjustment;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Plays HitNumber impacts 0.08 s apart, each with its shock wave at its coordinate around
    /// the parent; the hit effect is given the coordinate itself.
    /// </summary>
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // This runs once, before any hit.
        firstAnimationSound.Call();

        for ( var i = 0; i < HitNumber; i++ )
        {
            var hitSpot = shuffledCoordinates[i];
            var relativePos = GetRelativePosition( hitSpot );

            // The callback gets the world coordinate, while the objects below get the
            // parent-relative position.
            hitEffectAction.Call( hitSpot );

            hitImpactList[i].transform.localPosition = relativePos;
            hitImpactList[i].transform.localScale = Vector3.one * HitImpactScale;
            hitImpactList[i].transform.localRotation = Quaternion.Euler( 0f, 0f, angleHitEffect );
            shockWaveList[i].transform.localPosition = relativePos;

            hitImpactList[i].AnimateForward();
            shockWaveList[i].AnimateForward();

            // The wait also follows the last hit, so the four hits take about 4 × 0.08 = 0.32 s.
            yield return this.WaitForFixedSeconds( DelayBetweenImpact );
        }
    }

    protected override void ResetForward()
    {
        foreach ( var impact in hitImpactList )
        {
            impact.Reset();
        }
        foreach ( var wave in shockWaveList )
        {
            wave.Reset();
        }
    }

    /// <summary>
    /// This does exactly what ResetForward does.
    /// </summary>
    protected override void SkipForward()
    {
        foreach ( var impact in hitImpactList )
        {
            impact.Reset();
        }
        foreach ( var wave in shockWaveList )
        {
            wave.Reset();
        }
    }

    #endregion

    #region Protected, Internal Members

    #endregion

    #region Private Members

    [SerializeField]
    private List<AbstractAnimatedObject> hitImpactList;

    [SerializeField]
    private List<AbstractAnimatedObject> shockWaveList;

    private const float DelayBetweenImpact = 0.08f;

    private const float HitImpactScale = 2.5f;

    private const float WorldToLocalMultiplier = 2.5510204f;

    private const float LocalToWorldMultiplier = 0.392f; // 1 / WorldToLocalMultiplier

    private ChrStatus parentStatus;

    private Action firstAnimationSound;

    private Action<Vector2> hitEffectAction;

    private List<Vector2> shuffledCoordinates = new List<Vector2>();

    private List<ChrStatus> rcvStatusList;

    /// <summary>
    /// parentStatus must be set before this is read. Example: a character size of 1.12 gives 0.56 /
    /// 1.12 = 0.5.
    /// </summary>
    private float BodyReverseScaleAdjustment { get { return 0.56f / RingCashManager.GetCharaSize( parentStatus.chrid ); } }

    public float angleHitEffect = 0f;

    #endregion
}

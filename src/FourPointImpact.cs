/*
 * Plays four impacts one after another. For each index it takes a world coordinate and a receiver
 * status from the lists set beforehand, passes the coordinate to the hit-effect callback, and
 * calls SetKnockBack on that receiver's chrBall. It then places the matching impact and shock-wave
 * children at that coordinate, converted to the parent's local space, and animates them. All five
 * setters must run before the forward animation, because the coroutine reads every field they
 * assign. Reset and skip both reset every child, and the reverse direction does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FourPointImpact : AbstractAnimatedObject
{
    public const int HitNumber = 4;
    /// <summary>
    /// With a pause after each of the four hits, including the last, the forward coroutine lasts
    /// about 4 × 0.08 = 0.32 s.
    /// </summary>
    private const float DelayBetweenImpact = 0.08f;

    [SerializeField]
    private List<AbstractAnimatedObject> hitImpactList;
    
    [SerializeField]
    private List<AbstractAnimatedObject> shockWaveList;

    private ChrStatus parentStatus;
    private List<ChrStatus> rcvStatusList;
    private Action firstAnimationSound;
    private Action<Vector2> hitEffectAction;
    private List<Vector2> shuffledCoordinates = new List<Vector2>();

    private float BodyReverseScaleAdjustment
    {
        get
        {
            // Shrinks as the character size grows: size 0.56 gives 1, and size 1.12 gives 0.5.
            var ret = (0.56f / RingCashManager.GetCharaSize(parentStatus.chrid));
            return ret;
        }
    }

    private const float HitImpactScale = 2.5f;
    /// <summary>
    /// The two multipliers are reciprocals: 1 / 0.392 = 2.5510204.
    /// </summary>
    private const float WorldToLocalMultiplier = 2.5510204f;
    private const float LocalToWorldMultiplier = 0.392f;

    public void SetParentStatus(ChrStatus _parentStatus)
    {
        this.parentStatus = _parentStatus;
    }

    public void SetFirstAnimationSound(Action _action)
    {
        this.firstAnimationSound = _action;
    }

    public void SetHitEffectAction(Action<Vector2> _action)
    {
        this.hitEffectAction = _action;
    }

    public void SetImpactCoordinates(List<Vector2> _coordinates)
    {
        this.shuffledCoordinates = _coordinates;
    }

    public void SetRcvList(List<ChrStatus> _rcvStatus)
    {
        this.rcvStatusList = _rcvStatus;
    }

    /// <summary>
    /// Subtracts the parent's nowpos2 and scales the offset into local units; for example, world
    /// (1, 0) with the parent at the origin and size 0.56 gives (2.551, 0).
    /// </summary>
    private Vector2 GetRelativePosition(Vector2 _worldPos)
    {
        var relativePos = _worldPos - this.parentStatus.nowpos2;
        var ret = relativePos * WorldToLocalMultiplier * BodyReverseScaleAdjustment;

        return ret;
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        this.firstAnimationSound.Call();

        // Each of the four lists needs at least HitNumber entries, or the indexing throws.
        for (var i = 0; i < HitNumber; i++)
        {
            var hitSpot = this.shuffledCoordinates[i];
            var relativePos = this.GetRelativePosition(hitSpot);
            var rcvStatus = this.rcvStatusList[i];

            // The hit effect is given the impact position; the impact and shock wave sit at it
            // relative to the parent.
            this.hitEffectAction.Call(hitSpot);
            rcvStatus.chrBall.SetKnockBack();

            this.hitImpactList[i].transform.localPosition = relativePos;
            this.shockWaveList[i].transform.localPosition = relativePos;
            this.hitImpactList[i].AnimateForward();
            this.shockWaveList[i].AnimateForward();

            yield return this.WaitForFixedSeconds(DelayBetweenImpact);
        }
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    /// <summary>
    /// Returns every impact and shock-wave child to its reset state so the next forward run starts
    /// clean.
    /// </summary>
    protected override void ResetForward()
    {
        foreach (var item in this.hitImpactList)
        {
            item.Reset();
        }
        
        foreach (var item in this.shockWaveList)
        {
            item.Reset();
        }
    }
    protected override void ResetReverse()
    {
    }

    /// <summary>
    /// Skipping forward also resets the children rather than leaving them at their end frames.
    /// </summary>
    protected override void SkipForward()
    {
        foreach (var item in this.hitImpactList)
        {
            item.Reset();
        }

        foreach (var item in this.shockWaveList)
        {
            item.Reset();
        }
    }

    protected override void SkipReverse()
    {
    }
}

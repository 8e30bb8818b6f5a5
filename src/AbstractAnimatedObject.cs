/*
 * Base class for coroutine-driven effects that play forward or in reverse, with one lock so that
 * only one run is active at a time. A run goes from AnimateForward or AnimateReverse to the
 * matching coroutine. That coroutine sets the direction and calls PreAnimate, which resets, locks
 * and picks the subclass implementation; it then waits for that implementation and ends in
 * PostAnimate, which unlocks and raises OnFinished. Reset only acts when unlocked and Skip only
 * when locked, while ForceReset and ForceSkip always stop the stored run and call the direction's
 * reset or skip hook. The isForcedReset flag carries one forced reset through PostAnimate so that
 * the run ends without OnFinished.
 */
using System;
using System.Collections;
using UnityEngine;
using Beltelio.Scene;

public abstract class AbstractAnimatedObject : BaseScript
{
    [SerializeField]
    [Tooltip( "Whether the animation will be played when enabled" )]
    protected bool isStartOnEnabled = false;

    /// <summary>
    /// True from PreAnimate until PostAnimate; every public entry point checks it, and
    /// isAnimationRunning exposes it.
    /// </summary>
    protected bool isAnimationLocked = false;
    /// <summary>
    /// The implementation coroutine of the current run, kept so that it can be stopped; null when
    /// nothing is running.
    /// </summary>
    protected IEnumerator animationToRun;
    protected bool isRunningForward = true;
    /// <summary>
    /// Set only by ForceReset; it tells the next PostAnimate to skip OnFinished, and it is cleared
    /// there or when InternalReset finds nothing running.
    /// </summary>
    protected bool isForcedReset;

    public Action OnFinished;

    public bool isAnimationRunning { get { return isAnimationLocked; } }
    public bool IsAnimationRunningForward { get { return isRunningForward; } }

    public override void Init()
    {
        base.Init();
        if ( isStartOnEnabled )
        {
            AnimateForward();
        }
    }

    //Animates the object to play(初期状態から再生し始める時はこれを使用する) from reset state
    public virtual AbstractAnimatedObject AnimateForward()
    {
        if ( isAnimationLocked )
        {
            return this;
        }
        // The lock is checked here and again inside the coroutine, so a call made during an active
        // run returns without queueing anything.
        StartCoroutine( AnimateForwardCoroutine() );
        return this;
    }

    [Obsolete( "If need to wait for animation to finish, use WaitForAnimation()" )]
    public virtual IEnumerator AnimateForwardCoroutine()
    {
        if ( isAnimationLocked )
        {
            yield break;
        }
        isRunningForward = true;

        PreAnimate();
        yield return StartCoroutine( animationToRun );
        PostAnimate();
    }

    //Animates the object in the reverse state of the default, useful for animating back on the same script with out having to call reset
    public virtual AbstractAnimatedObject AnimateReverse()
    {
        if ( isAnimationLocked )
        {
            return this;
        }
        StartCoroutine( AnimateReverseCoroutine() );
        return this;
    }

    [Obsolete( "If need to wait for animation to finish, use WaitForAnimation()" )]
    public virtual IEnumerator AnimateReverseCoroutine()
    {
        if ( isAnimationLocked )
        {
            yield break;
        }
        isRunningForward = false;

        PreAnimate();
        yield return StartCoroutine( animationToRun );
        PostAnimate();
    }

    //Resets the object to the intended state for animation (NOT The visual reset state but the actual reset state)
    public virtual void Reset()
    {
        if ( isAnimationLocked )
        {
            return;
        }

        InternalReset();
    }

    //Force this object to reset even if it's playing
    public void ForceReset()
    {
        isForcedReset = true;
        InternalReset();
    }

    //検索用メソッド名/Reset/ResetForward/ResetReverse
    void InternalReset()
    {
        // A running animation is stopped and closed through PostAnimate before the hook runs,
        // which releases the lock; under ForceReset that PostAnimate skips OnFinished. With
        // nothing running the flag is cleared here, so a ForceReset on an idle object does not
        // silence the next run's OnFinished.
        if ( animationToRun != null )
        {
            StopCurrentAnimation();
            PostAnimate();
        }
        else
        {
            isForcedReset = false;
        }

        if ( isRunningForward )
        {
            ResetForward();
        }
        else
        {
            ResetReverse();
        }
    }

    //Skips The Animation and puts the object to the animation finished state
    public virtual void Skip()
    {
        if ( !isAnimationLocked )
        {
            return;
        }

        ForceSkip();
    }

    public virtual void ForceSkip()
    {
        // Unlike the reset path, this PostAnimate does raise OnFinished unless a forced reset flag
        // is still set.
        if ( animationToRun != null )
        {
            StopCurrentAnimation();
            PostAnimate();
        }

        if ( isRunningForward )
        {
            SkipForward();
        }
        else
        {
            SkipReverse();
        }
    }

    /// <summary>
    /// set next animation direction
    /// when animation is playing, animationDirectionが変わらないことを保証したい場合は、返り値をチェックすること
    /// </summary>
    /// <param name="isRunningForward">True:前進, False:後退</param>
    /// <returns>True:parameter と animationDirectionが合致してる, False:parameter と animationDirectionが異なる</returns>
    public bool ForceAnimationDirection( bool isRunningForward )
    {
        // Direction changes only while unlocked, and the result tells whether the wanted direction
        // is now in force: while running forward, a request for false changes nothing and returns
        // false.
        if ( !isAnimationLocked )
        {
            this.isRunningForward = isRunningForward;
        }

        return this.isRunningForward == isRunningForward;
    }

    //----- abstract --------------
    protected abstract void ResetForward();                             // 再生前の初期化処理
    protected virtual void ResetReverse() { }                            // 再生前の初期化処理
    protected abstract IEnumerator AnimateForwardCoroutineImplementation(); // アニメーション再生
    /// <summary>
    /// Reverse hooks default to doing nothing and finishing at once, so subclasses that only play
    /// forward can leave them alone.
    /// </summary>
    protected virtual IEnumerator AnimateReverseCoroutineImplementation() { yield break; } // アニメーション再生
    protected abstract void SkipForward();                               // アニメーションのスキップ処理
    protected virtual void SkipReverse() { }                             // アニメーションのスキップ処理
    //-----------------------------

    protected virtual void PreAnimate()
    {
        // Reset runs before the lock is taken because Reset refuses to act while locked; it stops
        // any leftover run and applies the start state for the direction just chosen.
        Reset();
        isAnimationLocked = true;

        if ( isRunningForward )
        {
            animationToRun = AnimateForwardCoroutineImplementation();
        }
        else
        {
            animationToRun = AnimateReverseCoroutineImplementation();
        }
    }

    protected virtual void PostAnimate()
    {
        animationToRun = null;
        isAnimationLocked = false;

        if ( !isForcedReset )
        {
            OnFinished.Call();
        }
        else
        {
            isForcedReset = false;
        }
    }

    void StopCurrentAnimation()
    {
        if ( animationToRun != null )
        {
            StopCoroutine( animationToRun );
            animationToRun = null;
        }
    }

    public Coroutine WaitForAnimation()
    {
        return StartCoroutine( _WaitForAnimation() );
    }

    IEnumerator _WaitForAnimation()
    {
        if ( !isAnimationRunning )
        {
            yield break;
        }

        // Polls once per fixed update until the lock drops; if nothing is running, the coroutine
        // ends at once.
        while ( isAnimationRunning )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
}

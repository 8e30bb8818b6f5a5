/*
 * Starts a legacy Animation after a random delay and stops it on request. PlayStart arms a
 * countdown; Update subtracts frame time until it reaches 0, then plays the clip if it is not
 * already playing. PlayStop disarms the countdown and stops and rewinds the clip, and OnDestroy
 * calls it when the Animation is assigned.
 */
using Beltelio.Scene;
using UnityEngine;

public class CharaStayAnimation : BaseScript
{
    [SerializeField]
    private Animation StayAnimation;

    /// <summary>
    /// Only PlayStart sets this, and only when StayAnimation is assigned, which is why Update can
    /// use StayAnimation without a null check.
    /// </summary>
    bool AnimationWaitFlg;
    float AnimationWaitTime;
    
    public override void Awake()
    {
        init();

        base.Awake();
    }

    public override void OnDestroy ()
    {
        if ( StayAnimation != null )
        {
            this.PlayStop ();
        }

        base.OnDestroy ();
    }

    void Update()
    {
        if( AnimationWaitFlg )
        {
            // The subtraction happens inside the test, so the time left shrinks by Time.deltaTime
            // each frame until it drops to 0 or below.
            if( ( AnimationWaitTime -= Time.deltaTime ) <= 0 )
            {
                if( !StayAnimation.isPlaying )
                {
                    StayAnimation.Play();
                }

                AnimationWaitTime = 0;
                AnimationWaitFlg  = false;
            }
        }
    }

    /// <summary>
    /// 停止中に強制再生
    /// 停止アニメの再生を停止 してから アニメの再生を開始する( 待機時間無し )
    /// </summary>
    public void ForcePlay()
    {
        // Stopping first rewinds the clip and clears the pending wait; playback then begins once
        // Update counts down the fresh wait that PlayStart assigns.
        this.PlayStop();
        this.PlayStart();
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void PlayStart ()
    {
        if ( StayAnimation != null )
        {
            AnimationWaitFlg = true;

            // The delay is whatever NikuMath.GetRandF(1.0f, 0) returns, cast to float; calling
            // PlayStart again restarts the countdown with a new value.
            AnimationWaitTime = (float)NikuMath.GetRandF(1.0f, 0);
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void PlayStop ()
    {
        if ( StayAnimation != null )
        {
            AnimationWaitFlg = false;

            // Rewind after Stop returns the clip to its first frame, so the next play starts from
            // the beginning.
            StayAnimation.Stop();
            StayAnimation.Rewind();
        }
    }


    private void init()
    {

    }

    private void Resets()
    {

    }
}

/*
 * Spins a rotating object in four quarter-turn steps and flashes a set of star widgets after each
 * step, repeating while playback is switched on. AnimationStart raises _animation_flg and starts
 * PlayAnimation as a coroutine. Each pass ends by starting the next pass as a new coroutine and
 * storing it in play_coroutine, so AnimationStop always holds the handle of the pass that is
 * running. loop_cnt keeps a second pass from running its body while one is counted; the end of a
 * pass and AnimationStop both return it to 0.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

public class CharaRarityCircleAnimation : BaseScript
{
    /// <summary>
    /// True from AnimationStart until AnimationStop; PlayAnimation checks it at the end of each
    /// pass to decide whether to start another.
    /// </summary>
    public bool _animation_flg { get; private set; }
    /// <summary>
    /// Set false in Awake and true once Start has run init, so callers can tell whether the
    /// rotation and stars have been put in their rest state yet.
    /// </summary>
    public bool _Initialize { get; private set; }

    [SerializeField]
    private GameObject rotationObj;

    [SerializeField]
    private ColorObject[] whiteStar;    //白い星.4つずつ光る.

    /// <summary>
    /// Raised on entry to PlayAnimation; only the call that takes it from 0 to 1 runs the sequence.
    /// </summary>
    private int loop_cnt;   //ループカウンタ

    /// <summary>
    /// Replaced by every new pass, because each pass starts its successor itself.
    /// </summary>
    private Coroutine play_coroutine;

    public override void Awake()
    {
        base.Awake();

        _Initialize = false;
    }

    public override void Start()
    {
        base.Start();

        init();
    }

    private void init()
    {
        rotationObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        for (int i = 0; i < whiteStar.Length; ++i)
        {
            whiteStar[i].alpha = 0.0f;
        }

        _Initialize = true;
    }


    /// <summary>
    /// A second call while already playing does nothing, so no duplicate loop starts.
    /// </summary>
    public void AnimationStart()
    {
        if (!_animation_flg)
        {
            _animation_flg = true;

            play_coroutine = StartCoroutine(PlayAnimation());
        }
    }

    public void AnimationStop()
    {
        if (_animation_flg)
        {
            // Stops the running pass so it cannot restart itself.
            if (play_coroutine != null)
            {
                StopCoroutine(play_coroutine);
                play_coroutine = null;
            }

            // Without this the next AnimationStart would enter PlayAnimation with loop_cnt already
            // 1, and its body would be skipped.
            this.loop_cnt = 0;

            _animation_flg = false;
        }
    }

    /// <summary>
    /// Same rest state as init, but it does not touch _Initialize; PlayAnimation calls it at the
    /// start of every pass.
    /// </summary>
    public void Resets()
    {
        rotationObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        for (int i = 0; i < whiteStar.Length; ++i)
        {
            whiteStar[i].alpha = 0.0f;
        }
    }

    /// <summary>
    /// Each quarter step tweens the rotation for 0.3s, waits 0.45s, fades the stars in over 0.05s,
    /// waits 0.05s, starts a 0.2s fade-out and then waits 0.5s, so one step lasts 1.0s and a full
    /// pass about 4s.
    /// </summary>
    public IEnumerator PlayAnimation()
    {
        ++loop_cnt;

        // If this call took loop_cnt past 1, it skips the whole body and the coroutine ends at
        // once.
        if(loop_cnt <= 1)
        {
            // The previous pass ended at -360 degrees, which is the same orientation as 0, so
            // resetting here starts the next turn without a visible jump.
            Resets();

            //90度.
            HOTween.To( rotationObj.transform, 0.3f, 
                        new TweenParms()
                        .Prop("localRotation", Quaternion.Euler(0.0f, 0.0f, -90.0f))
                        .Ease(EaseType.EaseOutQuad));

            // The 0.45s wait outlasts the 0.3s turn, so the stars flash after the rotation has
            // come to rest.
            yield return new WaitForSeconds(0.45f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(1.0f, 0.05f);
            }

            yield return new WaitForSeconds(0.05f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(0.0f, 0.2f);
            }

            yield return new WaitForSeconds(0.5f);

            //180度.
            HOTween.To( rotationObj.transform, 0.3f, 
                        new TweenParms()
                        .Prop("localRotation", Quaternion.Euler(0.0f, 0.0f, -180.0f))
                        .Ease(EaseType.EaseOutQuad));

            yield return new WaitForSeconds(0.45f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(1.0f, 0.05f);
            }

            yield return new WaitForSeconds(0.05f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(0.0f, 0.2f);
            }

            yield return new WaitForSeconds(0.5f);

            //270度.
            HOTween.To( rotationObj.transform, 0.3f, 
                        new TweenParms()
                        .Prop("localRotation", Quaternion.Euler(0.0f, 0.0f, -270.0f)) 
                        .Ease(EaseType.EaseOutQuad));

            yield return new WaitForSeconds(0.45f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(1.0f, 0.05f);
            }

            yield return new WaitForSeconds(0.05f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(0.0f, 0.2f);
            }

            yield return new WaitForSeconds(0.5f);

            //360度.
            HOTween.To( rotationObj.transform, 0.3f, 
                        new TweenParms()
                        .Prop("localRotation", Quaternion.Euler(0.0f, 0.0f, -360.0f))
                        .Ease(EaseType.EaseOutQuad));

            yield return new WaitForSeconds(0.45f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(1.0f, 0.05f);
            }

            yield return new WaitForSeconds(0.05f);

            for (int i = 0; i < whiteStar.Length; ++i)
            {
                whiteStar[i].ChangeAlpha(0.0f, 0.2f);
            }

            yield return new WaitForSeconds(0.5f);

            // The flag is read only here, after the full 4s pass, so a pass that is not stopped
            // through AnimationStop still finishes its last turn.
            if(_animation_flg)
            {
                this.loop_cnt = 0;

                // A fresh coroutine rather than a loop; its handle replaces play_coroutine so
                // AnimationStop stops this new pass.
                play_coroutine = StartCoroutine(PlayAnimation());
            }
            else
            {
                this.loop_cnt = 0;
            }
        }
    }
}

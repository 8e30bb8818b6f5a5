/*
 * Loops a staggered burst over every effect in the list while _animation_flg is true. Each cycle
 * resets the effects, then grows each one from 0.8 to 1.5 while it fades out. The cycle restarts
 * itself until AnimationStop clears the flag and stops the tracked coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Holoville.HOTween;

public class DeckSkillEffect : MonoBehaviour
{
    [SerializeField] private ColorObject[] effects;
    private int loop_cnt = 0;
    /// <summary>
    /// Holds the latest started PlayAnimation coroutine. It is replaced on every restart, so
    /// StopCoroutine targets the cycle that is actually running.
    /// </summary>
    private Coroutine anim_routine;
    public bool _animation_flg
    {
        get;
        set;
    }
    /// <summary>
    /// There is no Awake, so the effects are first reset one frame into the first cycle.
    /// </summary>
    private void Reset()
    {
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].gameObject.SetActive(false);
            effects[i].gameObject.transform.localScale = Vector3.one * 0.8f;            
            effects[i].alpha = 1f;
        }
    }

    public void AnimationStart()
    {
        if (!_animation_flg)
        {
            _animation_flg = true;
            anim_routine = StartCoroutine(PlayAnimation());
        }
    }

    public void AnimationStop()
    {
        if (_animation_flg)
        {
            if (anim_routine != null)
                StopCoroutine(anim_routine);
            anim_routine = null;
            loop_cnt = 0;
            _animation_flg = false;
        }
    }

    private IEnumerator PlayAnimation()
    {
        loop_cnt++;
        if (loop_cnt > 1)
            yield break;

        yield return null;

        Reset();

        // Each effect starts 0.12 s after the one before. With three effects, a cycle lasts 0.36 s
        // plus the 0.4 s pause, so about 0.76 s.
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].gameObject.SetActive(true);            
            HOTween.To(effects[i].gameObject.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutQuad));
            effects[i].ChangeAlpha(0, 0.25f, null, EaseType.EaseInCubic);
            yield return new WaitForSeconds(0.12f);
        }
        yield return new WaitForSeconds(0.4f);
        
        if (_animation_flg)
        {
            loop_cnt = 0;
            anim_routine = StartCoroutine(PlayAnimation());
        }
        else
        {
            loop_cnt = 0;
        }


    }

}

/*
 * Repeats a reflection sprite animation while _animation_flg is true. Each cycle plays the sprite
 * to its end, fades the container, hides the sprite and pauses. Then it restarts itself through
 * anim_co, so AnimationStop can stop the current cycle.
 */
using UnityEngine;
using System.Collections;

public class DeckTurnEffect : MonoBehaviour
{
    [SerializeField] private UISpriteAnimation reflect;
    [SerializeField] private ColorObject reflectContainer;
    private int loop_cnt = 0;
    private Coroutine anim_co;
    public bool _animation_flg
    {
        get; 
        set;
    }

    void Awake()
    {
        Reset();
    }

    private void Reset()
    {
        reflect.gameObject.SetActive(false);
        reflectContainer.alpha = 0.8f;
    }

    public void AnimationStart()
    {
        if (!_animation_flg)
        {
            _animation_flg = true;
            anim_co = StartCoroutine(PlayAnimation());
        }
    }

    /// <summary>
    /// Stopping leaves the sprite and container as they are at that moment. The next cycle's Reset
    /// restores them.
    /// </summary>
    public void AnimationStop()
    {
        if (_animation_flg)
        {
            if (anim_co != null) StopCoroutine(anim_co);
            loop_cnt = 0;
            _animation_flg = false;
        }
    }

    private IEnumerator PlayAnimation()
    {
        // With no container the cycle exits before touching the counter, so it never restarts.
        if (reflectContainer == null) yield break;
        loop_cnt++;
        if (loop_cnt > 1)
            yield break;

        yield return null;
        Reset();
        reflect.gameObject.SetActive(true);
        reflect.Reset();
        // Polls once per frame, at end of frame, until the sprite animation reports that it is no
        // longer playing. A cycle therefore lasts as long as the sprite animation plus 0.6 s.
        while (reflect.isPlaying) { yield return YieldInstructionCache.WaitForEndOfFrame; }
        reflectContainer.ChangeAlpha(0f,0.1f);
        yield return new WaitForSeconds(0.1f);
        reflect.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        
        if (_animation_flg)
        {
            loop_cnt = 0;
            anim_co = StartCoroutine(PlayAnimation());
        }
        else
        {
            loop_cnt = 0;
        }
    }
}

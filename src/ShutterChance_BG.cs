/*
 * Wraps a background sprite inside a panel. The class sets the panel's render queue, starts and
 * stops a loop that mirrors the sprite by flipping its X scale, fades the sprite's alpha, and
 * offsets its position. The public methods return their Coroutine so that callers can yield on
 * them.
 */
using UnityEngine;
using System.Collections;


public class ShutterChance_BG : MonoBehaviour {

    [SerializeField]
    protected UIPanel bgPanel;

    [SerializeField]
    private UISprite _bg;

    public int RenderQueue
    {
        get
        {
            return bgPanel.startingRenderQueue;
        }
        set
        {
            // The panel must be in StartAt mode for startingRenderQueue to take effect, so the
            // mode is set before the value.
            bgPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            bgPanel.startingRenderQueue = value;
        }
    }


    protected UISprite BG
    {
        get
        {
            return _bg;
        }

        set
        {
            // The transform is cached along with the sprite so that bgTransform matches the new
            // sprite.
            bgTransform = value.transform;
            _bg = value;
        }
    }
    private Transform _bgTransform;
    protected Transform bgTransform
    {
        get
        {
            // The transform is looked up lazily from the serialized sprite the first time it is
            // needed.
            if (_bgTransform == null && BG != null)
            {
                _bgTransform = BG.transform;
            }
            return _bgTransform;
        }
        set
        {
            _bgTransform = value;
        }
    }


    protected bool isPlaying;

    public Coroutine StartBGAnimation( float durationPerFrame)
    {
        return StartCoroutine(_PlayBGAnimation(durationPerFrame));
    }

    private IEnumerator _PlayBGAnimation(float durationPerFrame)
    {
        isPlaying = true;
        // The flag is checked only after each wait, so stopping during a wait still lets one more
        // flip happen.
        while (isPlaying)
        {
            yield return this.WaitForFixedSeconds(durationPerFrame);
            // The sign of X is negated, which mirrors the sprite horizontally. Two flips bring it
            // back to its original facing.
            bgTransform.localScale = new Vector2(-bgTransform.localScale.x, bgTransform.localScale.y);

        }
    }

    public void StopBGAnimation()
    {
        isPlaying = false;
    }

    public Coroutine FadeIn(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
    {
        return StartCoroutine(_FadeIn(duration, easing));
    }

    private IEnumerator _FadeIn(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
    {
        yield return NORVIRIX.Fade.FloatFade(_t => {
            _bg.alpha = NikuEase.Lerp(0f, 1f, _t, easing);
        }, duration, false);
    }

    public Coroutine FadeOut(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
    {
        return StartCoroutine(_FadeOut(duration, easing));
    }

    private IEnumerator _FadeOut(float duration, NikuEase.EASING easing = NikuEase.EASING.Linear)
    {
        yield return NORVIRIX.Fade.FloatFade(_t => {
            // The fade-out always starts from alpha 1, not from the sprite's current alpha.
            _bg.alpha = NikuEase.Lerp(1f, 0f, _t, easing);
        }, duration, false);
    }


    /// <summary>
    /// Moves the background sprite by the given offset within its panel.
    /// </summary>
    public void SetOffsetPos(Vector2 offset)
    {
        bgTransform.localPosition = offset;
    }
}

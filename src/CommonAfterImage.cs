/*
 * Leaves a fading trail of tinted copies of a character. Initialize builds a fixed pool of
 * CommonBodyDouble objects under BasePanel. While playing, FixedUpdate takes the next pool entry
 * in ring order every interval and starts a coroutine that places it on the character's current
 * pose and fades it out. Pause, Play and Stop share isPlaying, currentUsableIndex and the running
 * coroutines. Initialize must run before Play or Stop(true), since both walk the list it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonAfterImage : MonoBehaviour
{
    /// <summary>
    /// Pose snapshot: position is nowpos2 plus the ball's offset, rotation is the ball's Z offset,
    /// and scale is the ball's body scale.
    /// </summary>
    private class SavedInformation
    {
        public Vector2 Position;
        public float Rotation;
        public Vector2 Scale;

        public SavedInformation(ChrStatus targetStatus)
        {
            ChrBall chrBall = targetStatus.chrBall;
            Position = targetStatus.nowpos2 + chrBall.GetOffsetPos();
            Rotation = chrBall.GetOffsetRotZ();
            Scale = chrBall.GetBodyScale();
        }
    }

    public Color AfterImageColor = Color.white;

    public bool isUnscaledTime = true;

    [SerializeField]
    private UIPanel BasePanel;

    [SerializeField]
    private CommonBodyDouble bodyDoublePrefab;

    [SerializeField]
    private Shader usedShader;

    private float afterImageInterval = 0.04f;

    private float afterImageFadeDuration = 0.2f;

    private float afterImageStartingAlpha = 0.8f;

    private ChrStatus originalStatus;

    private ChrBall originalBall;

    private List<CommonBodyDouble> afterImages;

    private int currentUsableIndex;

    private bool isPlaying;

    private float nextUpdate;

    private bool reverseMode;

    /// <summary>
    /// The setter switches the panel to StartAt mode before storing the starting queue.
    /// </summary>
    public int RenderQueue
    {
        get
        {
            return BasePanel.startingRenderQueue;
        }
        set
        {
            BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
            BasePanel.startingRenderQueue = value;
        }
    }

    public void Initialize(ChrStatus targetStatus, float interval = 0.04f, float fadeDuration = 0.2f, float startAlpha = 0.8f)
    {
        originalStatus = targetStatus;
        originalBall = originalStatus.chrBall;
        originalBall.SetPriority(0);
        afterImageInterval = interval;
        afterImageFadeDuration = fadeDuration;
        afterImageStartingAlpha = startAlpha;
        afterImages = new List<CommonBodyDouble>();
        // The pool holds one full fade plus one slot. With fadeDuration 0.2 and interval 0.04 the
        // ratio is about 5, giving about six doubles, so a copy has usually finished fading before
        // the ring returns to it.
        int poolSize = Mathf.CeilToInt(fadeDuration / interval) + 1;
        for (int i = 0; i < poolSize; i++)
        {
            GameObject gameObject = null;
            gameObject = UnityEngine.Object.Instantiate(bodyDoublePrefab.gameObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (!(gameObject == null))
            {
                NGUITools.SetLayer(gameObject, base.gameObject.layer);
                gameObject.transform.parent = BasePanel.transform;
                CommonBodyDouble component = gameObject.GetComponent<CommonBodyDouble>();
                component.UsedShader = usedShader;
                afterImages.Add(component);
            }
        }
        nextUpdate = Time.time;
        currentUsableIndex = 0;
    }

    private void FixedUpdate()
    {
        if (isPlaying && afterImages.Count > 0 && Time.time >= nextUpdate)
        {
            // The index wraps with modulo: with six doubles, index 5 goes back to 0.
            StartCoroutine(CreateAfterImageTrail(afterImages[currentUsableIndex]));
            currentUsableIndex = (currentUsableIndex + 1) % afterImages.Count;
            nextUpdate = Time.time + afterImageInterval;
        }
        // Reverse mode steps backward one slot per interval, hiding that slot and wrapping from -1
        // to Count-1.
        if (reverseMode && Time.time >= nextUpdate)
        {
            afterImages[currentUsableIndex].ChangeAlpha(0f);
            currentUsableIndex--;
            if (currentUsableIndex < 0)
            {
                currentUsableIndex += afterImages.Count;
            }
            nextUpdate = Time.time + afterImageInterval;
        }
    }

    private IEnumerator CreateAfterImageTrail(CommonBodyDouble afterImage)
    {
        Transform afterImageTransform = afterImage.transform;
        afterImageTransform.localPosition = originalStatus.nowpos + (Vector3)originalBall.GetOffsetPos();
        // The scale is a fixed 0.56 × 0.7 = 0.392 times chrScale and is not read from the ball.
        afterImageTransform.localScale = Vector2.one * 0.56f * 0.7f * originalStatus.chrScale;
        afterImageTransform.localRotation = Quaternion.Euler(Vector3.forward * originalBall.GetOffsetRotZ());
        afterImage.Initialize(originalStatus, false);
        afterImage.ChangeColor(AfterImageColor);
        // Alpha falls from afterImageStartingAlpha to 0 with circular ease-in, on unscaled time
        // when isUnscaledTime is set.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
        {
            afterImage.ChangeAlpha(NikuEase.Lerp(afterImageStartingAlpha, 0f, _t, NikuEase.EASING.CircuIn));
        }, afterImageFadeDuration, isUnscaledTime));
    }

    public void StartReverse()
    {
        reverseMode = true;
    }

    public void Pause()
    {
        isPlaying = false;
        // Stopping the coroutines freezes any copy mid-fade at its current alpha.
        StopAllCoroutines();
    }

    public void Play()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            currentUsableIndex = 0;
            // Clears running fades and hides every copy so the new trail starts from slot 0.
            StopAllCoroutines();
            afterImages.ForEach(delegate(CommonBodyDouble obj)
            {
                obj.ChangeAlpha(0f);
            });
        }
    }

    public void Stop(bool immediate = false)
    {
        isPlaying = false;
        // Without immediate, fades already running continue down to zero. With it, every copy
        // vanishes at once and the ring restarts at 0.
        if (immediate)
        {
            currentUsableIndex = 0;
            StopAllCoroutines();
            afterImages.ForEach(delegate(CommonBodyDouble obj)
            {
                obj.ChangeAlpha(0f);
            });
        }
    }
}

/*
 * Leaves a trail of fading copies of copyBase's sprite. Initialize builds a fixed pool of copies
 * under parentBase and must run before Play, since it creates the lists. While playing,
 * FixedUpdate takes the next copy in the pool every interval, snaps it to copyBase's current local
 * transform, and fades it out. Play and Stop(true) cancel running fades and hide every copy.
 */
using NORVIRIX;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeikenAfterImage : BaseScript
{
    [SerializeField]
    private GameObject parentBase;
    [SerializeField]
    private GameObject copyBase;

    private List<Transform> afterImageTransforms;
    private List<UISprite> afterImages;

    private float afterImageInterval = 0.04f;
    private float afterImageFadeDuration = 0.2f;
    private float afterImageStartingAlpha = 0.8f;
    private Color afterImageColor = Color.white;
    private int currentUsableIndex;
    private bool isPlaying;
    private float nextUpdate;

    public bool isUnscaledTime = true;

    public void Initialize(float interval = 0.04f, float fadeDuration = 0.2f, float startAlpha = 0.8f, Color? color = null)
    {
        afterImageInterval = interval;
        afterImageFadeDuration = fadeDuration;
        afterImageStartingAlpha = startAlpha;
        if (color != null)
        {
            afterImageColor = color.Value;
        }

        afterImageTransforms = new List<Transform>();
        afterImages = new List<UISprite>();

        // Create Necessary After Images
        var totalImage = Mathf.CeilToInt(fadeDuration / interval) + 1;
        for (int i = 0; i < totalImage; ++i)
        {
            GameObject obj = null;
            obj = Instantiate(copyBase, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (obj != null)
            {
                NGUITools.SetLayer(obj, gameObject.layer);
                obj.transform.parent = parentBase.transform;
                UISprite sprite = obj.GetComponentInChildren<UISprite>();
                sprite.alpha = 0;
                // Each copy is drawn one depth step further below the source than the copy before
                // it.
                sprite.depth = copyBase.GetComponentInChildren<UISprite>().depth - (i + 1);

                afterImageTransforms.Add(obj.transform);
                afterImages.Add(sprite);
            }
        }

        // Sets the next spawn time to now, so the first trail appears on the first fixed step
        // after Play.
        nextUpdate = Time.time;
        currentUsableIndex = 0;
    }

    void FixedUpdate()
    {
        // The spawn rate is limited by both the interval and the fixed timestep, because the check
        // only runs on fixed updates.
        if (isPlaying && afterImages.Count > 0 && Time.time >= nextUpdate)
        {
            // Create Afterimage Trails
            StartCoroutine(CreateAfterImageTrail(afterImageTransforms[currentUsableIndex], afterImages[currentUsableIndex]));

            // Wraps back to the first copy at the end of the pool, so the oldest copy is reused.
            currentUsableIndex = ++currentUsableIndex % afterImages.Count;
            nextUpdate = Time.time + afterImageInterval;
        }
    }

    private IEnumerator CreateAfterImageTrail(Transform afterImageTransform, UISprite afterImage)
    {
        // Initialize Status
        afterImageTransform.localPosition = copyBase.transform.localPosition;
        afterImageTransform.localScale = copyBase.transform.localScale;
        afterImageTransform.localRotation = copyBase.transform.localRotation;
        afterImage.color = afterImageColor;

        // Fading Out
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // Alpha falls from the starting alpha to 0 with CircuIn, slow at first and fast at the
            // end.
            var value = ValtetecEase.Lerp(afterImageStartingAlpha, 0f, _t, ValtetecEase.EASING.CircuIn);
            afterImage.alpha = value;
        }, afterImageFadeDuration, isUnscaledTime));
    }

    public void Play()
    {
        // Only acts when not already playing, so a repeated Play does not clear trails that are
        // fading.
        if (!isPlaying)
        {
            isPlaying = true;
            currentUsableIndex = 0;
            StopAllCoroutines();
            afterImages.ForEach((obj) =>
            {
                obj.alpha = 0;
            });
        }
    }

    public void Stop(bool immediate = false)
    {
        isPlaying = false;
        // Without immediate, copies already spawned keep fading; with it, they are cancelled and
        // hidden at once.
        if (immediate)
        {
            currentUsableIndex = 0;
            StopAllCoroutines();
            afterImages.ForEach((obj) =>
            {
                obj.alpha = 0;
            });
        }

    }
}

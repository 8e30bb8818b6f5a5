/*
 * Plays frame animations on one UISprite by swapping its sprite name through a table that maps
 * frame numbers to atlas sprite names. Initialize must run first, because it creates the table
 * that RebuildSpriteList fills and that SetFrame and the playback coroutine read. Frames play at a
 * fixed rate and can loop until StopLoop clears the flag, which the loop checks only at the end of
 * each pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeathWatchBlade : MonoBehaviour
{
    [SerializeField]
    protected UISprite AnimatedSprite;

    [SerializeField]
    protected bool PixelSnap = true;
    /// <summary>
    /// Keys run consecutively from StartIndex and are filled only by RebuildSpriteList.
    /// </summary>
    protected Dictionary<int, string> AnimatedSpriteNames;

    [SerializeField]
    protected string SpriteNameFormat;
    [SerializeField]
    protected int StartIndex;

    private bool isPlaying;

    public void Initialize()
    {
        AnimatedSpriteNames = new Dictionary<int, string>();
        RebuildSpriteList();
    }


    public void RebuildSpriteList()
    {
        AnimatedSpriteNames.Clear();
        if (AnimatedSprite != null && AnimatedSprite.atlas != null)
        {
            var list = AnimatedSprite.atlas.spriteList;
            var count = list.Count;
            // ii counts matches, so the wanted name is always the next number: with format "f{0}"
            // and StartIndex 1 it looks for f1, then f2, and entries that appear out of atlas
            // order are skipped; with no format every atlas sprite gets a key in list order.
            for (int i = 0, ii = 0; i < count; ++i)
            {
                var sprite = list[i];
                if (string.IsNullOrEmpty(SpriteNameFormat) || sprite.name.Equals(string.Format(SpriteNameFormat, StartIndex + ii)))
                {
                    AnimatedSpriteNames.Add(StartIndex + ii, sprite.name); ii++;
                }
            }
        }
    }

    public void SetFrame(int index)
    {
        if (AnimatedSpriteNames.ContainsKey(index))
        {
            AnimatedSprite.spriteName = AnimatedSpriteNames[index];
            if (PixelSnap)
            {
                AnimatedSprite.MakePixelPerfect();
            }
        }
    }


    public Coroutine StartAnimation(int startIndex, int endIndex, int fps = 24, bool isLooping = false)
    {
        return StartCoroutine(PlayAnimation(startIndex, endIndex, fps, isLooping));
    }

    private IEnumerator PlayAnimation(int startIndex, int endIndex, int fps = 24, bool isLooping = false)
    {
        // With fps 24 each shown frame waits 1/24, about 0.042; frame numbers in the range that
        // have no entry are skipped without waiting.
        var duration = 1f / fps;
        isPlaying = isLooping;
        do
        {
            var played = false;
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (AnimatedSpriteNames.ContainsKey(i))
                {
                    AnimatedSprite.spriteName = AnimatedSpriteNames[i];
                    if (PixelSnap)
                    {
                        AnimatedSprite.MakePixelPerfect();
                    }
                    played = true;
                    yield return this.WaitForFixedSeconds(duration);
                }
            }
            // If no frame in the range exists, waiting one frame keeps a looping pass from
            // repeating endlessly within a single frame.
            if (!played)
            {
                yield return null;
            }
        }
        while (isPlaying);
    }

    public void StopLoop()
    {
        if (isPlaying)
        {
            isPlaying = false;
        }
    }
}

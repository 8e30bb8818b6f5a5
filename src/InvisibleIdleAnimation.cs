/*
 * Changes a UISprite through numbered frames from randomFrom to randomTo, inclusive, in random
 * order, one frame every 0.2 fixed seconds. It reshuffles the order at the start of each full
 * pass, so every frame appears once per pass. The sprite name is the prefix followed by the number
 * padded to three digits; for example, 3 gives the prefix plus "003". Each OnEnable starts a new
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;


/// <summary>
/// このスクリプトにアニメーションするモノなどは設定しません
/// これは不可視(alpha0の)状態で常にupsriteを変化させて依存する他のscriptでどうにかするようなやつ
/// </summary>
public class InvisibleIdleAnimation : BaseScript
{
    [SerializeField]
    UISprite animationSprite;

    // srpite名
    [SerializeField]
    string spritePrefix;

    // 3(3.png) から     [from ...] : to]
    [SerializeField]
    int randomFrom;

    // 6(6.png) まで  [from :  ... to]
    [SerializeField]
    int randomTo;

    Coroutine currentAnimation;

    public override void OnEnable()
    {
        base.OnEnable();
        currentAnimation = StartCoroutine(StartAnimation());
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    IEnumerator StartAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        List<int> spriteNumberList = new List<int>();
        int spriteNum = 0;
        // Builds the inclusive range. For example, from 3 to 6 gives four entries. The range must
        // hold at least one number, because the loop indexes the list before wrapping.
        for (int i = randomFrom; i <= randomTo; ++i)
        {
            spriteNumberList.Add(i);
            ++spriteNum;
        }
        int timesChanged = 0; // The times the sprite has changed.
        while (true)
        {
            yield return this.WaitForFixedSeconds(0.2f);
            // Shuffling only when the index is at 0 keeps each pass a full permutation.
            if (timesChanged == 0)
            {
                spriteNumberList.Shuffle();
            }
            animationSprite.spriteName = string.Format(spritePrefix + "{0:000}", spriteNumberList[timesChanged]);
            animationSprite.MakePixelPerfect();
            ++timesChanged;
            // Wrapping back to 0 makes the next step reshuffle.
            timesChanged %= spriteNum;
        }
    }
}

/*
 * Animates an arm sprite by swapping frames named arm_001 to arm_007 on fixed updates.
 * PunchStretchAnimation steps forward through the frames, and PunchShrinkAnimation steps back from
 * the last one. PunchDisappearAnimation wipes the sprite by driving fillAmount from 1 to 0 over
 * 0.18 seconds. Initialize resets the sprite to the first frame at full fill on Awake and at each
 * stretch.
 */
using UnityEngine;
using System.Collections;

public class MagicPunch : MonoBehaviour
{
    [SerializeField]
    private UISprite PunchSprite;

    private const int SpriteMinNum = 1;
    private const int SpriteMaxNum = 7;
    

    void Awake()
    {
        this.Initialize();
    }

    private void Initialize()
    {
        PunchSprite.spriteName = "arm_001";
        PunchSprite.fillAmount = 1;
    }

    /// <summary>勢いよく伸びるアニメーション</summary>
    public IEnumerator PunchStretchAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        this.Initialize();

        // The counts are floats holding whole values, so ToString gives text like "2". The
        // "arm_00" prefix plus one digit only covers frames 1 to 7.
        float spriteCount = 1;
        float animCount = 0;
        // 1 / 10 / 7 is about 0.0143 seconds per frame.
        const float SpriteChangeTime = 1f / 10 / 7;

        // The loop ends once the count passes 7; the last increment, to 8, sets no sprite, so
        // frame 7 stays shown.
        while (spriteCount <= SpriteMaxNum)
        {
            animCount += Time.fixedDeltaTime;
            if (animCount >= SpriteChangeTime)
            {
                spriteCount++;
                if (spriteCount <= SpriteMaxNum)
                {
                    PunchSprite.spriteName = "arm_00" + spriteCount.ToString ();
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>勢いよく戻りパンチが繰り出されるアニメーション</summary>
    public IEnumerator PunchShrinkAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        PunchSprite.spriteName = "arm_00" + SpriteMaxNum.ToString();

        float spriteCount = SpriteMaxNum;
        float animCount = 0;
        // 0.3 / 7 is about 0.043 seconds per frame step.
        const float AnimationTime = 0.3f / 7;

        while (spriteCount >= SpriteMinNum)
        {
            animCount += Time.fixedDeltaTime;
            if (animCount >= AnimationTime)
            {
                spriteCount--;
                // The final step, to 0, sets no sprite, so arm_001 remains after the loop.
                if (spriteCount >= SpriteMinNum)
                {
                    PunchSprite.spriteName = "arm_00" + spriteCount.ToString();
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>段々表示が消えていくアニメーション</summary>
    public IEnumerator PunchDisappearAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        PunchSprite.fillAmount = 1;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            PunchSprite.fillAmount = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.18f));
    }
}

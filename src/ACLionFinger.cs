/*
 * Drives one effect object as either a claw or a slash, chosen by IsUsedAsClaw; setting that
 * property calls Init, which shows the matching child and resets it. Unsheathe and Slash each
 * start a coroutine that waits one fixed update and then stops unless the mode matches. In claw
 * mode the claw grows and turns into place; in slash mode the sprite flips through numbered
 * frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using NORVIRIX;

public class ACLionFinger : BaseScript
{
    [SerializeField]
    private Transform clawBase;
    [SerializeField]
    private Transform slashBase;
    [SerializeField]
    private UISprite slashSprite;
    [SerializeField]
    private string slashSpritePrefix;
    [SerializeField]
    private int startIndex;
    [SerializeField]
    private int endIndex;

    private bool isUsedAsClaw = true;

    #region プロパティ

    public bool IsUsedAsClaw
    {
        set
        {
            isUsedAsClaw = value;
            // Re-running Init here makes a mode change take effect at once: it hides the other
            // child and resets the claw or the slash.
            Init();
        }
    }

    private string SpriteNameTemplate
    {
        get
        {
            // With prefix "fx_" and frame 7, string.Format gives "fx_007", because frame numbers
            // are padded to three digits.
            return slashSpritePrefix + "{0:000}";
        }
    }

    #endregion

    public override void Init()
    {
        base.Init();

        if (isUsedAsClaw)
        {
            clawBase.gameObject.SetActive(true);
            slashBase.gameObject.SetActive(false);
            // Scale zero and angle zero are the start pose that Unsheathe eases from, so the claw
            // stays invisible until Unsheathe runs.
            clawBase.localScale = Vector3.zero;
            clawBase.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        }
        else
        {
            clawBase.gameObject.SetActive(false);
            slashBase.gameObject.SetActive(true);
            slashSprite.enabled = false;
        }
    }

    public Coroutine Unsheathe()
    {
        return StartCoroutine(Unsheathe_Inner());
    }

    private IEnumerator Unsheathe_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!isUsedAsClaw)
        {
            yield break;
        }

        yield return StartCoroutine(Fade.FloatFade(
            (_t) => {
                float angle    = NikuEase.Lerp(0f,  90f, _t, NikuEase.EASING.CubicIn);
                Vector3 scale  = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.Linear);
                clawBase.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                clawBase.localScale = scale;
            },
            0.2f
        ));
    }

    public Coroutine Slash()
    {
        return StartCoroutine(Slash_Inner());
    }

    private IEnumerator Slash_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isUsedAsClaw)
        {
            yield break;
        }

        slashSprite.enabled = true;
        // Both ends are inclusive and each frame shows for 0.035 seconds: startIndex 1 and
        // endIndex 5 give five frames, then the 0.165-second hold adds up to about 0.34 seconds
        // before the sprite hides.
        for (int i = startIndex; i <= endIndex; i++)
        {
            slashSprite.spriteName = string.Format(SpriteNameTemplate, i);
            // MakePixelPerfect resizes the sprite to fit each frame's own size.
            slashSprite.MakePixelPerfect();

            yield return this.WaitForFixedSeconds(0.035f);
        }
        yield return this.WaitForFixedSeconds(0.165f);

        slashSprite.enabled = false;
    }
}

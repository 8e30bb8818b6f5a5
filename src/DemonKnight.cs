/*
 * Drives one demon sword sprite. Init picks its stay sprite, hides it and points the after-image
 * trail at this transform. Appear and Disappear wait one fixed step, then fade its alpha in or out
 * with a cubic-out ease. The pose switches swap the sprite name between the stay and attack forms,
 * and the after-image calls start and stop the trail. Each public method that starts a coroutine
 * returns it so a caller can yield on it.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;


/// <summary>
/// 魔剣の一つ一つに割り当てる
/// </summary>
public class DemonKnight : BaseScript
{
    // ComboSpriteConstの方に置くの無理です(・∀・)
    private const string Stay = "stay";
    private const string Attack = "attack";

    #region Serialized.
    [SerializeField] private UISprite demonKnightSprite;
    [SerializeField] private string charaName;
    [SerializeField] private CommonMovingAfterImage afterImages;
    #endregion

    #region Cache.
    /// <summary>
    /// The first slot takes charaName and the second takes the pose, so charaName "A" in the stay
    /// pose yields "10701_DemonKnight_A_stay".
    /// </summary>
    [SerializeField] private string spriteNameTemplate = "10701_DemonKnight_{0}_{1}";
    #endregion
    //-------------------------------------------------

    public override void Init()
    {
        base.Init();

        demonKnightSprite.spriteName = string.Format(spriteNameTemplate, charaName, Stay);
        // Starting at zero alpha keeps the sword invisible until Appear runs.
        demonKnightSprite.alpha = 0;

        afterImages.FollowTransform = transform;
    }

    public Coroutine Appear(float _time = 0.3f)
    {
        return StartCoroutine(Appear_Inner(_time));
    }

    IEnumerator Appear_Inner(float _time)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Yielding the inner fade means the Coroutine returned by Appear finishes only when the
        // fade ends.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var alpha = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.CubicOut);
            demonKnightSprite.alpha = alpha;
        }, _time));
    }

    public Coroutine Disappear(float _time = 0.3f)
    {
        return StartCoroutine(Disappear_Inner(_time));
    }

    IEnumerator Disappear_Inner(float _time)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.CubicOut);
            demonKnightSprite.alpha = alpha;
        }, _time));
    }

    public Coroutine SwitchToAttackPose()
    {
        return StartCoroutine(SwitchToAttackPose_Inner());
    }

    IEnumerator SwitchToAttackPose_Inner()
    {
        // The sprite changes at once, and the fixed-step wait only delays when the returned
        // Coroutine completes.
        demonKnightSprite.spriteName = string.Format(spriteNameTemplate, charaName, Attack);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }


    public Coroutine SwitchToStayPose()
    {
        return StartCoroutine(SwitchToStayPose_Inner());
    }


    IEnumerator SwitchToStayPose_Inner()
    {
        demonKnightSprite.spriteName = string.Format(spriteNameTemplate, charaName, Stay);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    public void StartAfterImage()
    {
        afterImages.Follow();
    }

    public void StopAfterImage()
    {
        afterImages.StopFollow();
    }
}

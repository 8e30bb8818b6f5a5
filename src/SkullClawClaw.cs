//=============================================================================
// スカルクロー: 捕縛時の爪の引き抜き用エフェクト( 座標・角度調整は OffsetScript で行う )
// Offsetスクリプト：SkullClaw/Skill/Skill3/OffsetScriptTable/PullOutClaw.cs
//=============================================================================

using System.Collections;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Runs a claw pull-out and then a slash with a flash, all under one root that callers place and
/// rotate; Init hides every part first.
/// </summary>
public class SkullClawClaw : Beltelio.Scene.BaseScript
{
    #region SerializeFields

    // スカルクロー: 捕縛・ダメージ用エフェクト:ルート
    [SerializeField]
    private Transform root;
    // スカルクロー: 捕獲演出時の爪の引き抜き用エフェクト
    [SerializeField]
    private ColorObject claw;
    // スカルクロー: ダメージ用エフェクト
    [SerializeField]
    private ColorObject slash;
    [SerializeField]
    private UISpriteAnimation slashSpriteAnimation;
    // スカルクロー: ダメージ用エフェクト時のフラッシュ
    [SerializeField]
    private ColorObject flash;

    #endregion

    public override void Init()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Hides the slash and rewinds its frames, hides the claw, and shrinks the flash to zero so
        // that each part starts invisible.
        this.slash.gameObject.SetActive(false);
        this.slash.alpha = 0;
        this.slashSpriteAnimation.enabled = false;
        this.slashSpriteAnimation.Reset();

        this.claw.gameObject.SetActive(false);
        // The claw starts squashed to Y 0.1 so that PullOutClaw can stretch it to full height.
        this.claw.gameObject.transform.localScale = new Vector3(1, 0.1f, 1);
        this.claw.alpha = 0;

        this.flash.gameObject.SetActive(false);
        this.flash.transform.localScale = Vector3.zero;
    }

    public void SetClawPosition(Vector3 pos)
    {
        this.root.localPosition = pos;
    }

    public void SetClawRotation(float angle)
    {
        this.root.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    /// <summary>
    /// 爪の引き抜きを行うコルーチン
    /// </summary>
    public Coroutine PullOutClaw()
    {
        return StartCoroutine(this.ClawAnimation());
    }

    private IEnumerator ClawAnimation()
    {
        yield return null;

        this.claw.gameObject.SetActive(true);
        this.claw.ChangeAlpha(1, 0.1f);
        // Stretches the claw to Y 1 with EaseOutBack over 0.15 s; the 0.2 s wait lets the tween
        // finish before a yielding caller resumes.
        HOTween.To(claw.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1, 1, 0)).Ease(EaseType.EaseOutBack));

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// 爪の斬撃を行うコルーチン
    /// </summary>
    public Coroutine Slash()
    {
        return StartCoroutine(this.SlashAnimation());
    }

    public IEnumerator SlashAnimation()
    {
        yield return null;

        // Hides the pulled-out claw so that the slash replaces it.
        claw.gameObject.SetActive(false);

        slash.gameObject.SetActive(true);
        slash.alpha = 1;
        slashSpriteAnimation.enabled = true;
        // Reset rewinds the slash frames so that each Slash plays from the start.
        slashSpriteAnimation.Reset();

        flash.gameObject.SetActive(true);
        // The flash grows to 10 over 0.2 s with EaseOutCubic, and then ChangeAlpha takes it toward
        // 0.
        yield return HOTween.To(flash.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(10, 10, 1)).Ease(EaseType.EaseOutCubic));
        flash.ChangeAlpha(0.0f, 0.3f);

        // Waits in fixed-update steps until the slash animation stops playing or the component is
        // gone, so a caller yielding Slash resumes when the slash frames end.
        while (slashSpriteAnimation != null)
        {
            if (slashSpriteAnimation.isPlaying)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else
            {
                break;
            }
        }
    }
}

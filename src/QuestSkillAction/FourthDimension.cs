/*
 * Plays the evasion effect in which a character is wiped out of view and back. Forward play shows
 * the speed lines and hides the small character. In parallel, it wipes copies of the head and body
 * sprites away with vertical fills, grows a shadow and slides m1ChrBaseTransform down to
 * EndOffsetPos. Reverse play undoes each step and restores the normal shadow and idle. Both plays
 * and ResetReverse read shadowEffect, charShadowPart and EndOffsetPos, which InitializeSprites
 * sets through ResetForward.
 */
namespace QuestSkillAction
{
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using static ChrBall;

  /// <summary>
  /// スキル回避時の演出「四次元移動」
  /// スキル使用キャラが避けている演出
  /// </summary>
  public class FourthDimension : EvasionEffect
  {
    #region MoveTimes
    /// <summary>
    /// 影のみの移動時間
    /// </summary>
    private const float ShadowMoveTime = 0.25f;
    /// <summary>
    /// オフセットの移動時間
    /// </summary>
    private const float OffsetMoveTime = 0.2f;
    /// <summary>
    /// 最初のフィルアモウント移動時間
    /// </summary>
    private const float FirstFillAmountTime = 0.18f;
    /// <summary>
    /// 二つ目のフィルアモウント移動時間
    /// </summary>
    private const float SecondFillAmountTime = 0.13f;
    #endregion // MoveTimes

    /// <summary>
    /// Peak shadow scale, chosen by GetShadowMaxScale: leader bosses use the smaller of the two.
    /// </summary>
    private static readonly Vector3 nomalShadowMax = new Vector3(2.5f, 2.0f, 1.0f);
    private static readonly Vector3 bossShadowMax = new Vector3(2.0f, 1.5f, 1.0f);

    /// <summary>
    /// 元のシャドウの透過度
    /// </summary>
    private const float BaseShadowAlpha = 124 / 255f;

    [SerializeField]
    private UISprite m1HeadPart;

    [SerializeField]
    private UISprite m1BodyPart;

    [SerializeField]
    private Transform m1ChrBaseTransform; // C_Camクラス変数m_ChrBaseから参照

    [SerializeField]
    private AbstractAnimatedObject speedLine;

    /// <summary>
    /// シャドウエフェクト(持ち回りオブジェクト)
    /// </summary>
    private ComboSkillEffect<UIWidget> shadowEffect;

    private UISprite charShadowPart;
    private UISprite speedLineSprite;

    /// <summary>
    /// Vector2.zero widens to a zero Vector3, so the slide starts at the local origin.
    /// </summary>
    private readonly Vector3 StartOffsetPos = Vector2.zero; // C_Camクラス変数m_ChrBaseから参照

    /// <summary>
    /// 位置をTweenさせるためのオフセット
    /// InitializeSprites内でVector3.downを掛けたものに設定する
    /// </summary>
    private Vector3 EndOffsetPos = Vector3.zero;
    private static readonly Vector2 endClipOffset = Vector2.down * 350f;

    /// <summary>
    /// The shadow effect is created on first use at 70 units down and scale 1.2. Later reads return
    /// the same instance, which both plays show and hide.
    /// </summary>
    private ComboSkillEffect<UIWidget> GetShadowEffect
    {
      get
      {
        if (shadowEffect == null)
        {
          shadowEffect = new ComboSkillEffect<UIWidget>(gameObject, chrBall,
            ComboSkillEffectPrefabType.Common, "CharaShadow");
          shadowEffect.localPosition = Vector2.down * 70f;
          shadowEffect.localScale = Vector2.one * 1.2f;
        }
        return shadowEffect;
      }
    }

    /// <summary>
    /// Reads false until the character status is set up, so such a character gets the non-boss
    /// shadow size and offset multiplier.
    /// </summary>
    private bool isCharacterLeaderBoss
    {
      get
      {
        if (!IsChrStatusSetUp)
        {
          return false;
        }
        return chrStatus.isLBoss;
      }
    }

    private Vector3 GetShadowMaxScale
    {
      get
      {
        return isCharacterLeaderBoss ? bossShadowMax : nomalShadowMax;
      }
    }

    private UISprite GetSpeedLineSprite
    {
      get
      {
        if (speedLineSprite == null)
        {
          speedLineSprite = speedLine.gameObject.GetComponentInChildren<UISprite>();
        }
        return speedLineSprite;
      }
    }

    // スキル開始側の処理
    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
      yield return YieldInstructionCache.WaitForFixedUpdate;

      if (IsChrStatusSetUp)
      {
        chrBall.ChgChrIdleOFF();
      }

      SetFlagObjectDisplay(false);

      SetSpeedLineEffectDisplay(true);
      MiniCharacterDisplay(0.0f);

      SetMainEffectDisplay(1.0f);

      // Each parallel step adds its handle to this list, and WaitForCoroutineGroup waits on all of
      // them. The play then ends after the longest step plus a 0.5 s hold.
      List<Coroutine> coList = new List<Coroutine>();

      speedLine.AnimateForward();
      coList.Add(speedLine.WaitForAnimation());

      shadowEffect.SetActive(true);
      chrBall.SetShadowOFF();
      charShadowPart.alpha = 1f;

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        charShadowPart.transform.localScale =
          NORVIRIX.Fade.Lerp(Vector3.one, GetShadowMaxScale, _t, NORVIRIX.Easing.Linear);
      }, ShadowMoveTime)));

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        m1ChrBaseTransform.localPosition =
          NORVIRIX.Fade.Lerp(StartOffsetPos, EndOffsetPos, _t, NORVIRIX.Easing.Linear);
      }, OffsetMoveTime)));

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        m1BodyPart.fillAmount =
          NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
      }, FirstFillAmountTime)));

      // The head wipe has no timer of its own; waitStartFillAmount starts it once the body wipe
      // has passed 0.52.
      coList.Add(StartCoroutine(waitStartFillAmount(false)));
      yield return this.WaitForCoroutineGroup(coList);

      yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Chains the second wipe off the first. Forward (false) checks each fixed step until the body
    /// fill is 0.52 or less, which is 48% into the 1-to-0 body wipe, then wipes the head from 1 to
    /// 0 in 0.13 s. Reverse (true) waits until the head fill reaches 0.65, 65% into its 0-to-1
    /// fill, then fills the body from 0 to 1.
    /// </summary>
    private IEnumerator waitStartFillAmount(bool _isBody)
    {
      if (!_isBody)
      {
        while (m1BodyPart.fillAmount > 0.52f)
        {
          yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
          m1HeadPart.fillAmount =
            NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.Linear);
        }, SecondFillAmountTime));
      }
      else
      {
        while (m1HeadPart.fillAmount < 0.65f)
        {
          yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
          m1BodyPart.fillAmount =
            NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
        }, SecondFillAmountTime));
      }
    }

    // 逆再生
    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
      yield return YieldInstructionCache.WaitForFixedUpdate;

      List<Coroutine> coList = new List<Coroutine>();

      SetMainEffectDisplay(1.0f);

      // Both fills start at zero, so the copies begin fully wiped even though their alpha is
      // already 1.
      m1HeadPart.fillAmount = 0.0f;
      m1BodyPart.fillAmount = 0.0f;

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        m1HeadPart.fillAmount =
          NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.Linear);
      }, FirstFillAmountTime)));

      // The head starts filling 0.05 s before the shadow and offset steps begin.
      yield return this.WaitForFixedSeconds(0.05f);

      shadowEffect.SetActive(true);
      chrBall.SetShadowOFF();
      charShadowPart.alpha = 1f;

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        charShadowPart.transform.localScale =
          NORVIRIX.Fade.Lerp(GetShadowMaxScale, Vector3.one, _t, NORVIRIX.Easing.Linear);
      }, ShadowMoveTime)));

      coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
      {
        m1ChrBaseTransform.localPosition =
          NORVIRIX.Fade.Lerp(EndOffsetPos, StartOffsetPos, _t, NORVIRIX.Easing.Linear);
      }, OffsetMoveTime)));

      coList.Add(StartCoroutine(waitStartFillAmount(true)));
      yield return this.WaitForCoroutineGroup(coList);

      // After the group ends, the shadow goes back to unit scale and to the base alpha of 124/255
      // (about 0.49) before the character's own shadow returns.
      charShadowPart.transform.localScale = Vector3.one;

      charShadowPart.alpha = BaseShadowAlpha;
      shadowEffect.SetActive(false);
      chrBall.SetShadowON();

      SetMainEffectDisplay(0.0f);

      MiniCharacterDisplay(1.0f);

      m1HeadPart.fillAmount = 1.0f;
      m1BodyPart.fillAmount = 1.0f;

      SetFlagObjectDisplay(true);

      if (IsChrStatusSetUp)
      {
        chrBall.ChgChrIdleON();
      }
    }

    /// <summary>
    /// InitializeSprites comes first because SkipReverse reads charShadowPart and shadowEffect,
    /// which are set up there.
    /// </summary>
    protected override void ResetForward()
    {
      InitializeSprites();
      SkipReverse();
    }

    /// <summary>
    /// A reset for reverse play jumps to the forward end state: slid down, shadow at peak scale,
    /// character shadow off.
    /// </summary>
    protected override void ResetReverse()
    {
      SkipForward();
    }

    protected override void SkipForward()
    {
      SetMiniCharacterDisplay(false);
      SetEvasionEffectDisplay(false);
      SetSpeedLineEffectDisplay(false);

      m1ChrBaseTransform.localPosition = EndOffsetPos;
      charShadowPart.transform.localScale = GetShadowMaxScale;
      charShadowPart.alpha = 1f;
      shadowEffect.SetActive(true);
      chrBall.SetShadowOFF();
    }

    protected override void SkipReverse()
    {
      SetMiniCharacterDisplay(true);
      SetEvasionEffectDisplay(false);
      SetSpeedLineEffectDisplay(false);

      m1ChrBaseTransform.localPosition = StartOffsetPos;
      charShadowPart.transform.localScale = Vector3.one;
      charShadowPart.alpha = BaseShadowAlpha;
      shadowEffect.SetActive(false);
      chrBall.SetShadowON();
    }

    /// <summary>
    /// Copies the character's current head and body sprites into the effect sprites, computes the
    /// slide target and turns both sprites into fill sprites for the wipe.
    /// </summary>
    private void InitializeSprites()
    {
      m1HeadPart.CopyFrom(chrBall.headSprite);
      m1BodyPart.CopyFrom(chrBall.bodySprite);

      // The slide distance scales with sizeH. For sizeH 20, a non-boss moves 20 × 4.5 = 90 down
      // and a leader boss 20 × 2.5 = 50 down.
      float multiple = isCharacterLeaderBoss ? 2.5f : 4.5f;
      EndOffsetPos = Vector3.down * (SeqBattle.GetChrStatus(chrBall.G_ObjIndex).sizeH * multiple);
      // Going through GetShadowEffect here is what creates shadowEffect on the first reset.
      charShadowPart = GetShadowEffect.script.cachedGameObject.GetComponentInChildren<UISprite>();

      initializeSpriteParames(m1HeadPart);
      initializeSpriteParames(m1BodyPart);
    }

    private void initializeSpriteParames(UISprite _sprite)
    {
      // With a filled, vertical type, fillAmount drives the wipe: 1 shows the whole sprite and 0
      // hides it.
      _sprite.type = UIBasicSprite.Type.Filled;
      _sprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
      _sprite.invert = true;
    }

    /// <summary>
    /// Maps shown to alpha 1 and hidden to alpha 0 for both effect sprites.
    /// </summary>
    private void SetEvasionEffectDisplay(bool _isShown)
    {
      var alpha = (_isShown) ? 1.0f : 0.0f;
      SetMainEffectDisplay(alpha);
    }

    private void SetMainEffectDisplay(float _alpha)
    {
      m1HeadPart.alpha = _alpha;
      m1BodyPart.alpha = _alpha;
    }

    private void SetSpeedLineEffectDisplay(bool _isShown)
    {
      var alpha = (_isShown) ? 1.0f : 0.0f;
      SpeedLineEffectDisplay(alpha);
    }

    /// <summary>
    /// The speed line sprite is found among speedLine's children on first use and cached by
    /// GetSpeedLineSprite.
    /// </summary>
    private void SpeedLineEffectDisplay(float _alpha)
    {
      GetSpeedLineSprite.alpha = _alpha;
    }
  }
}
